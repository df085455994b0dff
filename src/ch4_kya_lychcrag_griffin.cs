/*
 * This is the step after lychcrag01. On player entry with helper ch4_lychcragbark at 2, it sets 3,
 * enables and summons crag_griffin, and calls Bark 1.5 s later. Bark picks a popup for the enabled
 * character, checking Kalig, eria and archer in that order, with a fallback line when none
 * matches.
 */
using UnityEngine;

public class ch4_kya_lychcrag_griffin : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			 if (Script.quest.getQuestHelperState("ch4_lychcragbark") == 2)
			{
				Script.quest.setQuestHelperState("ch4_lychcragbark", 3);
				Script.actor.enableActor(true, "crag_griffin");
				Script.actor.summon("crag_griffin");
				Script.CallWithDelay(1.5f, Bark);
			}
		}
	}
	
	public static void Bark()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#12600", 3.0f, VoiceoverManager.Priority.High, null, true);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#12601", 3.0f, VoiceoverManager.Priority.High, null, true);
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#12602", 3.0f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{
			ScriptShadows.add_player_popup("#12604", 3.0f, VoiceoverManager.Priority.High, null, true);
		}
	}
}
