/*
 * Shows a character-dependent popup the first time a player enters, then sets helper state
 * ch4griffin to 2. If the fury trigger has already set ch4stormfury to 2, the line shows for 2
 * seconds and chains into BarkGriffFury02 and 03. Otherwise it stays up for 3 seconds and ends
 * there. The follow-up steps repeat the fury trigger's lines but pass this class's name, so the
 * chain resolves here.
 */
using UnityEngine;
public class ch4_fep_barkbox_griffin : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_triggered)
		{
			m_triggered = true;
			if (ScriptShadows.is_enabled_player("archer"))
			{
				if (Script.quest.getQuestHelperState("ch4stormfury") == 2)
				{
					ScriptShadows.wait(ScriptShadows.add_player_popup("#11459", 2f), "ch4_fep_barkbox_griffin", "BarkGriffFury02");
				}
				else
				{
					ScriptShadows.add_player_popup("#11459", 3f);
				}
			}
			else if (Script.quest.getQuestHelperState("ch4stormfury") == 2)
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11458", 2f), "ch4_fep_barkbox_griffin", "BarkGriffFury02");
			}
			else
			{
				ScriptShadows.add_player_popup("#11458", 3f);
			}
			Script.quest.setQuestHelperState("ch4griffin", 2);
		}
	}

	public static void BarkGriffFury02()
	{
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11463", 2f), "ch4_fep_barkbox_griffin", "BarkGriffFury03");
		}
		else
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11462", 2f), "ch4_fep_barkbox_griffin", "BarkGriffFury03");
		}
	}

	public static void BarkGriffFury03()
	{
		ScriptShadows.add_player_popup("#11464", 3f);
	}
}
