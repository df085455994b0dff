/*
 * When the player enters while main2_11 is 1, plays a Zaar line if Zaar is the player, otherwise
 * one line per enabled companion. It then advances main2_11 to 2, which stops it from firing
 * again.
 */
using UnityEngine;
public class ch2_bsp_seb_gatebox_inside : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
		{
			return;
		}
		if (Script.quest.getQuestState("main2_11") == 1)
		{
			// Zaar is tested with is_player but the companions with is_enabled_player, and Zaar's
			// line replaces theirs.
			if (ScriptShadows.is_player("Zaar"))
			{
				ScriptShadows.add_player_popup("#5640",2f,VoiceoverManager.Priority.High,null,true);
			}
			else
			{
				if ((ScriptShadows.is_enabled_player("Kalig")))
				{
					ScriptShadows.add_player_popup("#5637",2f,VoiceoverManager.Priority.High,null,true);
				}
				if ((ScriptShadows.is_enabled_player("eria")))
				{
					ScriptShadows.add_player_popup("#5638",2f,VoiceoverManager.Priority.High,null,true);
				}
				if ((ScriptShadows.is_enabled_player("archer")))
				{
					ScriptShadows.add_player_popup("#5639",2f,VoiceoverManager.Priority.High,null,true);
				}
			}
			Script.quest.setQuestState("main2_11",2);
		}
	}
}
