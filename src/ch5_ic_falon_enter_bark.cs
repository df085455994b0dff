/*
 * The first time the player enters after falon_meta is learned, two barks play, then a third. The
 * third is chosen by learned companions: kalig_meta first, otherwise evia_meta, otherwise a
 * fallback. m_entered limits this to once per trigger instance, and entering before Falon is
 * learned does not use it up.
 */
using UnityEngine;

public class ch5_ic_falon_enter_bark : Trigger
{
	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (!m_entered && ScriptShadows.is_learned_player("falon_meta"))
			{
				m_entered = true;
				Script.showBark(Game.player, 18905, 2.0f, false, false, VoiceoverManager.Priority.High, null, true);
				Script.showBark(Game.player, 18906, 2.0f, false, false, VoiceoverManager.Priority.High, null, true);
				if (ScriptShadows.is_learned_player("kalig_meta"))
				{
					Script.showBark(Game.player, 18907, 2.0f, false, false, VoiceoverManager.Priority.High, null, true);
				}
				else if (ScriptShadows.is_learned_player("evia_meta"))
				{
					Script.showBark(Game.player, 18908, 2.0f, false, false, VoiceoverManager.Priority.High, null, true);
				}
				else
				{
					Script.showBark(Game.player, 18909, 2.0f, false, false, VoiceoverManager.Priority.High, null, true);
				}
			}
		}
	}
}
