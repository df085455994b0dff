/*
 * Starts the overlook dialogue each time the player enters while quest main5_4X is at 3.
 */
using UnityEngine;

public class ch5_ic_overlook_box : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("main5_4X") == 3)
		{
			ScriptShadows.start_dialogue("dialogue_ic_overlook", true);
		}
	}
}
