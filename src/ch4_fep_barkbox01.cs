/*
 * Plays a fixed chain of player popups and ends by updating quest states. Each step shows one
 * popup, keyed by a string, and passes the popup's return value, this class's name and the next
 * step's name to ScriptShadows.wait. Control therefore moves from BarkStart01 to BarkStart10 by
 * method name, not by direct call. Renaming a step or the class leaves the string behind.
 * BarkStart01 picks the opening line by character, and BarkStart07 branches on a quest helper
 * state.
 */
using UnityEngine;
public class ch4_fep_barkbox01 : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
	}

	/// <summary>
	/// Checks Kalig, then eria, then archer, and only the first enabled one gets a line. If none is
	/// enabled, the chain never starts and the quest updates in BarkStart10 never run.
	/// </summary>
	public static void BarkStart01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11444", 2f), "ch4_fep_barkbox01", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11445", 2f), "ch4_fep_barkbox01", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11446", 2f), "ch4_fep_barkbox01", "BarkStart02");
		}
	}

	public static void BarkStart02()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11447", 2f), "ch4_fep_barkbox01", "BarkStart03");
	}

	public static void BarkStart03()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11448", 2f), "ch4_fep_barkbox01", "BarkStart04");
	}

	public static void BarkStart04()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11449", 2f), "ch4_fep_barkbox01", "BarkStart05");
	}

	public static void BarkStart05()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11450", 2f), "ch4_fep_barkbox01", "BarkStart06");
	}

	public static void BarkStart06()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11451", 2f), "ch4_fep_barkbox01", "BarkStart07");
	}

	public static void BarkStart07()
	{
		// Helper state 2 for ch3kirihome adds the BarkStart08 line; any other value goes straight
		// on to BarkStart09.
		if (Script.quest.getQuestHelperState("ch3kirihome") == 2)
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11453", 2f), "ch4_fep_barkbox01", "BarkStart08");
		}
		else
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11455", 2f), "ch4_fep_barkbox01", "BarkStart09");
		}
	}

	public static void BarkStart08()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11454", 2f), "ch4_fep_barkbox01", "BarkStart09");
	}

	public static void BarkStart09()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#11456", 2f), "ch4_fep_barkbox01", "BarkStart10");
	}

	public static void BarkStart10()
	{
		// This is the last step, so there is no wait: the quest changes run right after the final
		// popup is added.
		ScriptShadows.add_player_popup("#11457", 3f);
		Script.quest.setQuestState("main4_2", 2);
		Script.quest.setQuestActive("main4_2", true);
		Script.quest.setQuestState("main4_6", 2);
	}
}
