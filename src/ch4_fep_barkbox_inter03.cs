/*
 * Plays a four-line popup chain the first time a player enters. Each line is chosen by the first
 * enabled character among Kalig, eria and archer, and the steps are linked by name through
 * ScriptShadows.wait. The keys match the inter trigger's third coroutine.
 */
using UnityEngine;
public class ch4_fep_barkbox_inter03 : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_triggered)
		{
			m_triggered = true;
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11491", 2f), "ch4_fep_barkbox_inter03", "BarkStart01");
			}
			else if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11495", 2f), "ch4_fep_barkbox_inter03", "BarkStart01");
			}
			else if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11499", 2f), "ch4_fep_barkbox_inter03", "BarkStart01");
			}
		}
	}

	/// <summary>
	/// The character is checked again at each step. If none of the three is enabled when a step
	/// runs, the chain stops there, and the guard keeps it from replaying on a later entry.
	/// </summary>
	public static void BarkStart01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11492", 2f), "ch4_fep_barkbox_inter03", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11496", 2f), "ch4_fep_barkbox_inter03", "BarkStart02");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11576", 2f), "ch4_fep_barkbox_inter03", "BarkStart02");
		}
	}

	public static void BarkStart02()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11493", 2f), "ch4_fep_barkbox_inter03", "BarkStart03");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11497", 2f), "ch4_fep_barkbox_inter03", "BarkStart03");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11577", 2f), "ch4_fep_barkbox_inter03", "BarkStart03");
		}
	}

	/// <summary>
	/// Each final line lasts 3 seconds and has no ScriptShadows.wait, which ends the chain.
	/// </summary>
	public static void BarkStart03()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#11494", 3f);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#11498", 3f);
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#11578", 3f);
		}
	}

	/// <summary>
	/// This handler and those below have empty bodies, so leaving, dream or real entry, hits,
	/// clicks and mouse events do nothing for this trigger.
	/// </summary>
	public static void OnLeave()
	{
	}

	public static void OnDreamEnter()
	{
	}

	public static void OnRealEnter()
	{
	}

	public static void OnHit()
	{
	}

	public static void OnHitOnce()
	{
	}

	public static void OnClick()
	{
	}

	public static void OnClickOnce()
	{
	}

	public static void OnMouseEnter()
	{
	}

	public static void OnMouseLeave()
	{
	}
}
