/*
 * Lets the player enter the arena through a scripted gate sequence. Interacting first checks that
 * three listed characters are available. A coroutine then stops the player, opens the gate, moves
 * the main character through and closes the gate behind them. It then brings out the waiting NPCs
 * and starts a dialogue. Controls, cutscene skip and menu opening are disabled at the start and
 * turned back on just before the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  ch2_nc_arena_gate : ObjectScript 
{
	/// <summary>
	/// The availability check gates everything: if it fails, nothing else runs and the gate stays
	/// interactable.
	/// </summary>
	public override void OnInteract()
	{
		List<Utils.PlayableCharacters> characters = new List<Utils.PlayableCharacters>() { Utils.PlayableCharacters.Evia, Utils.PlayableCharacters.Kalig, Utils.PlayableCharacters.Jasker };
		if (ScriptShadows.checkPlayerAvailability(true, characters))
		{
			Game.DoCoroutine(Cutscene());
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public IEnumerator Cutscene()
	{
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_save();
		Script.actor.setNavMeshObstacleEnabled("arena_kolizia", false); 
		Script.playHelperAnimation("arenadoor", "open");
		Script.fx.spawnFX("fx_arena_gate_open_spawner","arena_gate_cam_helper", false);
		ScriptShadows.switch_to_main_char();
		GuiMain.Instance.disableMenuOpening = true;
		// Making the gate non-interactable here stops a second interaction from starting the
		// coroutine again while it runs.
		Script.obj.makeInteractable("ch2_nc_arena_gate", false);
		yield return new WaitForSeconds(1.5f);
		Script.actor.movePlayerTo("ch1_nc_arenabox_player", null, false, true);
		yield return new WaitForSeconds(3f);
		// The arena obstacle stays off for the 4.5 seconds between opening and closing, the window
		// in which the player is moved through.
		Script.actor.setNavMeshObstacleEnabled("arena_kolizia", true); 
		Script.fx.spawnFX("fx_arena_gate_open_spawner","arena_gate_cam_helper", false);
		Script.playHelperAnimation("arenadoor", "close");
		ScriptShadows.enable_actor("nomad_npc01");
		ScriptShadows.enable_actor("nomad_npc02");
		ScriptShadows.enable_actor("nomad_npc03");
		ScriptShadows.enable_actor("nomad_npc04");
		ScriptShadows.enable_actor("zaar_npc");
		ScriptShadows.enable_actor("ch1_h_krenze_real");
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.look_at_player("ch1_h_krenze_real");
		ScriptShadows.look_at_player("nomad_npc01");
		ScriptShadows.look_at_player("nomad_npc02");
		ScriptShadows.look_at_player("nomad_npc03");
		ScriptShadows.look_at_player("nomad_npc04");
		yield return new WaitForSeconds(2f);
		// The look-at calls are issued a second time after the 2 second wait, so the NPCs face the
		// player where they stand by then.
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.look_at_player("ch1_h_krenze_real");
		ScriptShadows.look_at_player("nomad_npc01");
		ScriptShadows.look_at_player("nomad_npc02");
		ScriptShadows.look_at_player("nomad_npc03");
		ScriptShadows.look_at_player("nomad_npc04");
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		GuiMain.Instance.disableMenuOpening = false;
		Script.actor.setNavMeshObstacleEnabled("bridge_gate_obstacle", false); 
		ScriptShadows.start_dialogue("dialogue_zaar_thole", true);
	}
}
