/*
 * On the first player entry while ch2sebekan is 2, shows a popup for each enabled member among
 * Kalig, eria and archer.
 */
using UnityEngine;
public class ch2_bsp_seb_gatebox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
		{
			return;
		}
		// m_entered is set only when the quest check passes, so entries at other states leave the
		// box armed.
		if (!m_entered && Script.quest.getQuestHelperState("ch2sebekan") == 2)
		{
			m_entered = true;
			if ((ScriptShadows.is_enabled_player("Kalig")))
			{
				ScriptShadows.add_player_popup("#5634",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("eria")))
			{
				ScriptShadows.add_player_popup("#5635",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("archer")))
			{
				ScriptShadows.add_player_popup("#5636",2f,VoiceoverManager.Priority.High,null,true);
			}
		}
	}
	
	/// <summary>
	/// Per-instance latch, never cleared here.
	/// </summary>
	bool m_entered;
}
