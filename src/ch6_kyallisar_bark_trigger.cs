/*
 * On the player's first entry while quest main6_7 is in state 2, calls showBark for a fixed
 * sequence of high-priority barks on the player. Two of those barks are picked by which companions
 * have been learned.
 */
using UnityEngine;

public class ch6_kyallisar_bark_trigger : Trigger
{
	private bool m_barked;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("main6_7") == 2 && !m_barked)
		{
			m_barked = true;
			Script.showBark(Game.player, 13500, 2f, false, false, VoiceoverManager.Priority.High);
			Script.showBark(Game.player, 13503, 2f, false, false, VoiceoverManager.Priority.High);
			// kalig_meta takes precedence over evia_meta, and bark 13507 is used only when neither
			// of them has been learned.
			if (ScriptShadows.is_learned_player("kalig_meta"))
			{
				Script.showBark(Game.player, 13505, 2f, false, false, VoiceoverManager.Priority.High);
			}
			else if (ScriptShadows.is_learned_player("evia_meta"))
			{
				Script.showBark(Game.player, 13506, 2f, false, false, VoiceoverManager.Priority.High);
			}
			else
			{
				Script.showBark(Game.player, 13507, 2f, false, false, VoiceoverManager.Priority.High);
			}
			// Independent of the choice above, one of two barks is picked by darius_meta.
			if (ScriptShadows.is_learned_player("darius_meta"))
			{
				Script.showBark(Game.player, 13508, 2f, false, false, VoiceoverManager.Priority.High);
			}
			else
			{
				Script.showBark(Game.player, 13509, 2f, false, false, VoiceoverManager.Priority.High);
			}
			Script.showBark(Game.player, 13504, 2f, false, false, VoiceoverManager.Priority.High);
		}
	}
}
