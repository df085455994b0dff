/*
 * Plays a chain of up to five popups the first time a player enters, choosing each line by the
 * first enabled character among Kalig, eria and archer. OnTriggerEnter shows the first line, and
 * each later step is reached by name through ScriptShadows.wait with this class's name. The keys
 * match the inter trigger's first coroutine, but here each closing line lasts 3 seconds. If no
 * listed character is enabled, the guard is still set but nothing plays.
 */
using UnityEngine;
public class ch4_fep_barkbox_inter01 : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_triggered)
		{
			m_triggered = true;
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11466", 2f), "ch4_fep_barkbox_inter01", "BarkStart01");
			}
			else if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11470", 2f), "ch4_fep_barkbox_inter01", "BarkStart01");
			}
			else if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11475", 2f), "ch4_fep_barkbox_inter01", "BarkStart01");
			}
		}
	}

	/// <summary>
	/// The character is checked again at each step. A change in who is enabled during the chain can
	/// switch lines, or stop the chain if none of the three is enabled.
	/// </summary>
	public static void BarkStart01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11467", 2f), "ch4_fep_barkbox_inter01", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11471", 2f), "ch4_fep_barkbox_inter01", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11476", 2f), "ch4_fep_barkbox_inter01", "BarkStart02");
		}
	}

	public static void BarkStart02()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11468", 2f), "ch4_fep_barkbox_inter01", "BarkStart03");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11472", 2f), "ch4_fep_barkbox_inter01", "BarkStart03");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11477", 2f), "ch4_fep_barkbox_inter01", "BarkStart03");
		}
	}

	/// <summary>
	/// Kalig and archer stop here with a 3-second line; only eria waits and goes on to BarkStart04.
	/// </summary>
	public static void BarkStart03()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#11469", 3f);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11473", 2f), "ch4_fep_barkbox_inter01", "BarkStart04");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#11478", 3f);
		}
	}

	public static void BarkStart04()
	{
		ScriptShadows.add_player_popup("#11474", 3f);
	}
}
