/*
 * When the player enters with ch4_fortress_chestopened at 2, it moves that state to 3 and starts
 * the personal dialogue, so the dialogue plays once.
 */
using UnityEngine;

public class ch4_fef_dialogbox_chamber : Trigger {
	
    public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_fortress_chestopened") == 2)
		{	
					Script.quest.setQuestHelperState("ch4_fortress_chestopened",3);
					ScriptShadows.start_dialogue("dialogue_fotress_personal.lua", true);				
		}
	}
}
