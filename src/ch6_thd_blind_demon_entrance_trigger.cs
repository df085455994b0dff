/*
 * Brings the boss in the first time the player enters during chapter 6, once kalig_meta is learned
 * and the ch6blinddemon helper state is not 2. Entering locks controls and menus. After one second
 * a coroutine teleports and fades in the boss at demonSpawnHelper, and one second later it
 * restores controls and starts dialogue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using FullSerializer;

public class ch6_thd_blind_demon_entrance_trigger : Trigger
{
	public string demonSpawnHelper;

	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered && ScriptShadows.is_learned_player("kalig_meta") && Script.quest.getQuestHelperState("currentchapter") == 6 && Script.quest.getQuestHelperState("ch6blinddemon") != 2)
		{
			m_entered = true;
			ScriptShadows.disable_controls();
			GuiMain.Instance.disableMenuOpening = true;
			Game.DoCoroutine(SpawnDemon());
		}
	}

	public IEnumerator SpawnDemon()
	{
		yield return new WaitForSeconds(1f);
		// Switches only when that character is enabled and alive; otherwise the current character
		// stays.
		if (ScriptShadows.is_player_enabled_alive("kalig_meta"))
		{
			ScriptShadows.switch_to_player("kalig_meta", false);
		}
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner", demonSpawnHelper, false);
		Script.fx.spawnFX("fx_blinddemon_ch6_sound_spawner", demonSpawnHelper, false);
		Script.actor.actorTeleport("ch6_blind_demon", demonSpawnHelper);
		Script.actor.enableActor(true, "ch6_blind_demon");
		Script.actor.fadeIn("ch6_blind_demon", 1.5f);
		yield return new WaitForSeconds(1f);
		ScriptShadows.enable_controls();
		GuiMain.Instance.disableMenuOpening = false;
		Script.dialogue.startDialogue("dialogue_blinddemon_demonthole");
	}
}
