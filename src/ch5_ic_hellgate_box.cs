using UnityEngine;

public class ch5_ic_hellgate_box : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Fires only while side5_105 is 2, which the ic_boss start sets; saving is turned off
		// before the dialogue.
		if (IsPlayerTag(col) && Script.quest.getQuestState("side5_105") == 2)
		{
			ScriptShadows.disable_save();
			ScriptShadows.start_dialogue("dialogue_aknush_hellgate", true);
		}
	}
}
