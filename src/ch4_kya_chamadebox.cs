/*
 * When the player enters, a first bark shows once per instance, because m_entered is never reset.
 * If quest main4_8 is at 10, it moves to 11 and a second bark plays. With Kalig enabled, a popup
 * is chained by name to Bark02; otherwise one different popup shows.
 */
using UnityEngine;

public class ch4_kya_chamadebox : Trigger
{
	bool m_entered;
	
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (!m_entered)
			{
				m_entered = true;
				ScriptShadows.add_player_popup("#12657", 3.0f, VoiceoverManager.Priority.High, null, true);
			}
			if (Script.quest.getQuestState("main4_8") == 10)
			{
				Script.quest.setQuestState("main4_8", 11);
				if (ScriptShadows.is_enabled_player("Kalig"))
				{
					ScriptShadows.wait(ScriptShadows.add_player_popup("#12661", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_chamadebox", "Bark02");
				}
				else
				{
					ScriptShadows.add_player_popup("#12663", 3.0f, VoiceoverManager.Priority.High, null, true);
				}
			}
		}
	}
	
	public static void Bark02()
	{
		ScriptShadows.add_player_popup("#12662", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
}
