/*
 * On player entry while ch2kogogaak is not 2, plays one Zaar popup if Zaar is the player,
 * otherwise one popup per enabled member among Kalig, eria and archer. It then sets ch2kogogaak to
 * 2, so later entries return early.
 */
using UnityEngine;
public class ch2_bsp_koggogaak_entrancebox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
		{
			return;
		}
		if (Script.quest.getQuestHelperState("ch2kogogaak") == 2)
		{
			return;
		}
		// With Zaar as the active player, Zaar's line replaces all three companion lines.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.add_player_popup("#10770",2f,VoiceoverManager.Priority.High,null,true);
		}
		else
		{
			if ((ScriptShadows.is_enabled_player("Kalig")))
			{
				ScriptShadows.add_player_popup("#10771",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("eria")))
			{
				ScriptShadows.add_player_popup("#10772",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("archer")))
			{
				ScriptShadows.add_player_popup("#10773",2f,VoiceoverManager.Priority.High,null,true);
			}
		}
		Script.quest.setQuestHelperState("ch2kogogaak",2);
	}
}
