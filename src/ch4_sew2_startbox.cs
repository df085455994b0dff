/*
 * Plays opening barks on the first entry to this map; the state "ch4_sew2_start" moving from 1 to
 * 2 keeps it to once. For each of darius and falon that the player has learned, it shows a
 * two-second popup, then has ScriptShadows.wait call BarkDarius01 or BarkFalon01 for a
 * three-second follow-up line.
 */
using UnityEngine;

public class ch4_sew2_startbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_sew2_start") == 1)
		{
			Script.quest.setQuestHelperState("ch4_sew2_start", 2);

			// The two checks are separate ifs, so both characters bark when both are learned.
			if (ScriptShadows.is_learned_player("darius"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#12742", 2.0f, VoiceoverManager.Priority.High), "ch4_sew2_startbox", "BarkDarius01");
			}
			if (ScriptShadows.is_learned_player("falon"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#12744", 2.0f, VoiceoverManager.Priority.High), "ch4_sew2_startbox", "BarkFalon01");
			}
		}
	}

	public static void BarkDarius01()
	{
		ScriptShadows.add_player_popup("#12743", 3.0f, VoiceoverManager.Priority.High);
	}

	public static void BarkFalon01()
	{
		ScriptShadows.add_player_popup("#12745", 3.0f, VoiceoverManager.Priority.High);
	}
}
