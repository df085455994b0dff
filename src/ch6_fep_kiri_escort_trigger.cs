/*
 * On the player's first entry while quest main6_3C is in state 6, shows one of two high-priority
 * barks on the player, chosen by whether darius_meta has been learned.
 */
using UnityEngine;

public class ch6_fep_kiri_escort_trigger : Trigger
{
	private bool _entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("main6_3C") == 6 && !_entered)
		{
			// The flag is set only inside the quest check, so entries in any other quest state
			// don't use up the one-time bark.
			_entered = true;
			if (ScriptShadows.is_learned_player("darius_meta"))
			{
				Script.showBark(Game.player, 13418, 2f, false, false, VoiceoverManager.Priority.High);
			}
			else
			{
				Script.showBark(Game.player, 13419, 2f, false, false, VoiceoverManager.Priority.High);
			}
		}
	}
}
