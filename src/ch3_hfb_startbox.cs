/*
 * Starts "dialogue_graa" on each player entry while quest "main3_9" is below 5.
 */
using UnityEngine;

public class ch3_hfb_startbox : Trigger {
	
	public void OnTriggerEnter(Collider col)
	{
		if(IsPlayerTag(col) && Script.quest.getQuestState("main3_9") < 5)
		{
		    ScriptShadows.start_dialogue("dialogue_graa", true);
		}
		 
	}
}
