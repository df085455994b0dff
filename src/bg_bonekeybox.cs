/*
 * Plays a one-time voiced popup when the player enters. This happens once main2_5 is past state 1
 * and the helper state is 1. The helper then moves to 2, and each enabled party member among the
 * three named ones shows its own line.
 */
using UnityEngine;

public class bg_bonekeybox : Trigger
{
	public virtual void OnTriggerEnter(Collider col)
	{
		// Compares the tag string directly, and only the lowercase "player" passes.
		if (col.tag != "player")
		{
			return;
		}
		if (Script.quest.getQuestState("main2_5") > 1 && Script.quest.getQuestHelperState("bg_bonekeybark") == 1)
		{
			Script.quest.setQuestHelperState("bg_bonekeybark", 2);
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#3956", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#3957", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_player_popup("#3958", 2f, VoiceoverManager.Priority.High, null, true);
			}
		}
	}
}
