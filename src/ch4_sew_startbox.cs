/*
 * When a player enters before main4_11 reaches state 5, sets it to 5 and starts the sewers opening
 * dialogue one second later.
 */
using UnityEngine;

public class ch4_sew_startbox : Trigger
{
    public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("main4_11") < 5) {
			Script.quest.setQuestState("main4_11", 5);
			Script.CallWithDelay(1f, Dialogue);
		}
	}

	public static void Dialogue ()
	{
        Script.dialogue.startDialogue("dialogue_sewers_start", true, true);
	}
}
