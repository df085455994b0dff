/*
 * Starts the imprison dialogue and marks the trigger as triggered when a collider tagged exactly
 * "player" enters, ch4_council_end is 2 and main4_11 is below 6.
 */
using UnityEngine;

public class ch4_cmv_councilbox : Trigger {
	
	public virtual void OnTriggerEnter(Collider col)
	{
		if(col.tag == "player")
		{
			if(Script.quest.getQuestHelperState("ch4_council_end") == 2 && Script.quest.getQuestState("main4_11") < 6)
				{
					ScriptShadows.start_dialogue("dialogue_kyallisar_cmv_imprison.lua", true);
					SetTriggered();
				}
		}
	}
}
