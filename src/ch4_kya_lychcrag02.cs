using UnityEngine;

public class ch4_kya_lychcrag02 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			// Needs quest main4_8 past step 2 and bark stage 3, which the griffin trigger sets.
			if (Script.quest.getQuestState("main4_8") > 2)
			{
				if (Script.quest.getQuestHelperState("ch4_lychcragbark") == 3)
				{
					// Stage 4 ends the bark chain so it cannot replay.
					Script.quest.setQuestHelperState("ch4_lychcragbark", 4);
					if (ScriptShadows.is_enabled_player("Kalig"))
					{
						// Three lines per character share the middle line 12664. If none of the
						// three characters is active, no line plays although the stage still
						// advances.
						Script.showBark(Game.player, 12665, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12664, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12668, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
					}
					else if (ScriptShadows.is_enabled_player("eria"))
					{
						Script.showBark(Game.player, 12666, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12664, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12669, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
					}
					else if (ScriptShadows.is_enabled_player("archer"))
					{
						Script.showBark(Game.player, 12667, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12664, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
						Script.showBark(Game.player, 12670, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
					}
				}
			}
		}
	}
}
