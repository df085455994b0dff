/*
 * Shows one random bark the first time the player reaches this dead end; the state
 * "ch4_sew2_deadendbox_once" moving from 1 to 2 keeps it to once. The line depends on a roll from
 * 1 to 6 and, for some rolls, on which companions are learned or enabled.
 */
using UnityEngine;

public class ch4_sew_deadendbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_sew2_deadendbox_once") == 1)
		{
			Script.quest.setQuestHelperState("ch4_sew2_deadendbox_once", 2);

			// The integer overload of Random.Range excludes the upper bound, so index is 1 to 6,
			// each with about a one-in-six chance.
			int index = Random.Range(1, 7);
			// Rolls 1 and 2 give the same lines, so this outcome has a 2 in 6 chance.
			if (index == 1)
			{
				// darius comes before falon; if neither is learned, no line is shown.
				if (ScriptShadows.is_learned_player("darius"))
				{
					ScriptShadows.add_player_popup("#12754", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_learned_player("falon"))
				{
					ScriptShadows.add_player_popup("#12755", 3.0f, VoiceoverManager.Priority.High);
				}
			}
			else if (index == 2)
			{
				if (ScriptShadows.is_learned_player("darius"))
				{
					ScriptShadows.add_player_popup("#12754", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_learned_player("falon"))
				{
					ScriptShadows.add_player_popup("#12755", 3.0f, VoiceoverManager.Priority.High);
				}
			}
			else if (index == 3)
			{
				// Rolls 3 and 4 always show a line, whoever is in the party.
				ScriptShadows.add_player_popup("#12113", 3.0f, VoiceoverManager.Priority.High);
			}
			else if (index == 4)
			{
				ScriptShadows.add_player_popup("#12712", 3.0f, VoiceoverManager.Priority.High);
			}
			else if (index == 5)
			{
				// Rolls 5 and 6 check is_enabled_player instead of is_learned_player, in the order
				// Kalig, eria, archer. The first match speaks, and if none match there is no bark.
				if (ScriptShadows.is_enabled_player("Kalig"))
				{
					ScriptShadows.add_player_popup("#12724", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_enabled_player("eria"))
				{
					ScriptShadows.add_player_popup("#12725", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_enabled_player("archer"))
				{
					ScriptShadows.add_player_popup("#12726", 3.0f, VoiceoverManager.Priority.High);
				}
			}
			else if (index == 6)
			{
				if (ScriptShadows.is_enabled_player("Kalig"))
				{
					ScriptShadows.add_player_popup("#12727", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_enabled_player("eria"))
				{
					ScriptShadows.add_player_popup("#12728", 3.0f, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_enabled_player("archer"))
				{
					ScriptShadows.add_player_popup("#12729", 3.0f, VoiceoverManager.Priority.High);
				}
			}
		}
	}
}
