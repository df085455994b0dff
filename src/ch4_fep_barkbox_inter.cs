/*
 * Plays one of three character-specific bark sequences each time a player enters, stepping through
 * them in order by the quest helper state ch4_fep_interbarks. On entry it reads the state,
 * advances it by one, and starts the matching coroutine with Game.DoCoroutine. A player exit
 * clears the guard so the next entry can play the next sequence. Each coroutine shows popups one
 * after another, waiting for the float returned by add_player_popup before the next. Once the
 * state reaches 4, or while it is outside 1 to 3, entering does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ch4_fep_barkbox_inter : Trigger
{
	/// <summary>
	/// Because this flag is cleared on exit, the trigger can fire again; the quest state, not this
	/// flag, caps it at three sequences.
	/// </summary>
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col) || m_triggered)
		{
			return;
		}
		// Per-entry guard. Each entry advances the state at most once; leaving the zone re-arms it
		// for the next activation.
		m_triggered = true;
		// The state is written before the coroutine starts and each branch returns, so one entry
		// moves only one step. Without the returns, state 1 would fall through the checks for 2
		// and 3 and start all three sequences at once. Example: on a first entry at state 1, the
		// state becomes 2 and InterBarks01 plays; the next entry finds 2, writes 3 and plays
		// InterBarks02.
		if (Script.quest.getQuestHelperState("ch4_fep_interbarks") == 1)
		{
			Script.quest.setQuestHelperState("ch4_fep_interbarks", 2);
			Game.DoCoroutine(InterBarks01());
			return;
		}
		if (Script.quest.getQuestHelperState("ch4_fep_interbarks") == 2)
		{
			Script.quest.setQuestHelperState("ch4_fep_interbarks", 3);
			Game.DoCoroutine(InterBarks02());
			return;
		}
		if (Script.quest.getQuestHelperState("ch4_fep_interbarks") == 3)
		{
			Script.quest.setQuestHelperState("ch4_fep_interbarks", 4);
			Game.DoCoroutine(InterBarks03());
		}
	}

	/// <summary>
	/// Only a player leaving re-arms the guard; other colliders leaving have no effect.
	/// </summary>
	public void OnTriggerExit(Collider col)
	{
		if (IsPlayerTag(col))
		{
			m_triggered = false;
		}
	}

	/// <summary>
	/// Each block picks the first enabled character among Kalig, eria and archer; if none is
	/// enabled, every block is skipped with no wait. The keys match the chain in the inter01
	/// trigger, but here the coroutine does the timing instead of ScriptShadows.wait.
	/// </summary>
	private IEnumerator InterBarks01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11466", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11470", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11475", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11467", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11471", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11476", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11468", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11472", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11477", 2f));
		}
		// Kalig and archer end here without waiting, since nothing follows for them; only eria
		// waits and then gets a fifth line below.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#11469", 2f);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11473", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#11478", 2f);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#11474", 3f);
		}
	}

	/// <summary>
	/// Same four-step pattern for the second sequence; each character's last line is shown without
	/// a wait.
	/// </summary>
	private IEnumerator InterBarks02()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11479", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11483", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11487", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11480", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11484", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11488", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11481", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11485", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11489", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#11482", 2f);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#11486", 2f);
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#11490", 2f);
		}
	}

	/// <summary>
	/// Third sequence with the same pattern; its keys match the inter03 trigger's chain.
	/// </summary>
	private IEnumerator InterBarks03()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11491", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11495", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11499", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11492", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11496", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11576", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11493", 2f));
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11497", 2f));
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			yield return new WaitForSeconds(ScriptShadows.add_player_popup("#11577", 2f));
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#11494", 2f);
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#11498", 2f);
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#11578", 2f);
		}
	}
}
