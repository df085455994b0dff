/*
 * Each death adds one to the quest helper state "ch5_aknush_bf". The third death opens a dialogue
 * after a short delay; any other death shows a bark and sets quest "side5_105" to 5.
 */
using UnityEngine;

public class ch5_aknush : ActorScript
{
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch5_aknush_bf", Script.quest.getQuestHelperState("ch5_aknush_bf") + 1);
		// The counter is read back after the increment. Starting from 0, deaths one and two take
		// the bark branch, death three opens the dialogue, and a fourth would show the bark again.
		if (Script.quest.getQuestHelperState("ch5_aknush_bf") == 3)
		{
			Script.CallWithDelay(1f, Dialogue);
		}
		else
		{
			Script.showBark(m_actor, 18937, 2f, false, false, VoiceoverManager.Priority.High, null, true);
			Script.quest.setQuestState("side5_105", 5);
		}
	}

	public static void Dialogue()
	{
		Script.dialogue.startDialogue("dialogue_aknush_dead", true, true);
	}
}
