/*
 * Interacting with the arena entrance starts one of two scripted sequences, chosen by quest state.
 * A horde fight starts while main5_3X or main5_3Y is at 2. A duel with a spawned ch5_gorgog starts
 * while main5_4Y is at 2 or 3, after switching to falon_meta. In any other state, one of two barks
 * plays, depending on whether falon_meta has been learned. Both sequences autosave, lock controls
 * and the menu, wait for the save, open the gate, walk the player in and close it behind them.
 * Only then do they hand control back and start a dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_border_razor_horde_start : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		// The horde check comes first, so if both quest lines qualify the duel does not start.
		if (Script.quest.getQuestState("main5_3X") == 2 || Script.quest.getQuestState("main5_3Y") == 2)
		{
			Game.DoCoroutine(HordeFightStart());
		}
		else if (Script.quest.getQuestState("main5_4Y") == 2 || Script.quest.getQuestState("main5_4Y") == 3)
		{
			List<Utils.PlayableCharacters> forbiddenCharacters = new List<Utils.PlayableCharacters>() {
				Utils.PlayableCharacters.Falon
			};
			// If the availability check fails, the interaction ends with no character switch and
			// no duel.
			if (!ScriptShadows.checkPlayerAvailability(true, forbiddenCharacters)) {
				return;
			}
			ScriptShadows.switch_to_player("falon_meta", true);
			Game.DoCoroutine(GorgogDuel());
		}
		else if(ScriptShadows.is_learned_player("falon_meta"))
		{
			Script.showBark(Game.player, 12914, 2.0f, false, false, VoiceoverManager.Priority.High, null, false);
		}
		else
		{
			Script.showBark(Game.player, 12916, 2.0f, false, false, VoiceoverManager.Priority.High, null, false);
		}
	}

	/// <summary>
	/// Timeline: autosave and wait, open the gate, 1 s, move the player, 3 s, close the gate, then
	/// restore controls and the menu and start the horde dialogue.
	/// </summary>
	public IEnumerator HordeFightStart()
	{
		Script.autosave();
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		// Polling once per frame holds back the gate and movement changes until the save started
		// above has finished.
		while (!VikingSerialization.IsSavingDone())
		{
			yield return new WaitForEndOfFrame();
		}
		// The entrance obstacle is lifted so the player can walk through. It is turned back on
		// after the 3 s wait, once the player has been moved inside.
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", false);
		// The gate is made non-interactable, and this sequence never makes it interactable again.
		Script.obj.makeInteractable("ch5_border_arena_entrance_gate", false);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_entrance", false);
		Script.cutscene.playObjectAnimation("ch5_border_arena_entrance_gate", "open", true);
		yield return new WaitForSeconds(1f);
		// The following 3 s wait gives the move time to finish before the gate closes.
		Script.actor.movePlayerTo("ch5_border_arena_player_move_point", null, false, true);
		yield return new WaitForSeconds(3f);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", true);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_entrance", false);
		Script.cutscene.playObjectAnimation("ch5_border_arena_entrance_gate", "close", true);
		ScriptShadows.enable_controls();
		GuiMain.Instance.disableMenuOpening = false;
		ScriptShadows.start_dialogue("dialogue_horde_battle_start", true);
	}

	/// <summary>
	/// Same entry as HordeFightStart, then the close is held back for 2 s plus the bark's length.
	/// After that the entrance closes, the exit opens, and ch5_gorgog is spawned and walked to the
	/// exit under a camera transition. About 5 s later the exit gate closes, controls return, the
	/// Gorgog dialogue starts and saving is disabled.
	/// </summary>
	public IEnumerator GorgogDuel()
	{
		Script.autosave();
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		while (!VikingSerialization.IsSavingDone())
		{
			yield return new WaitForEndOfFrame();
		}
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", false);
		Script.obj.makeInteractable("ch5_border_arena_entrance_gate", false);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_entrance", false);
		Script.cutscene.playObjectAnimation("ch5_border_arena_entrance_gate", "open", true);
		yield return new WaitForSeconds(1f);
		Script.actor.movePlayerTo("ch5_border_arena_player_move_point", null, false, true);
		yield return new WaitForSeconds(2f);
		// showBark's return value is used as a wait in seconds, with 1 s added. For example, a
		// return of 2.5 gives a 3.5 s pause before the gate closes.
		yield return new WaitForSeconds(Script.showBark(Game.player, 12967, 2.0f, false, false, VoiceoverManager.Priority.High, null, true) + 1f);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", true);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_entrance", false);
		Script.cutscene.playObjectAnimation("ch5_border_arena_entrance_gate", "close", true);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", true);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
		Script.playHelperAnimation("ch5_border_arena_gate", "open");
		// Gorgog is spawned only after the exit obstacle is removed, so its route to the exit
		// point is not blocked by it.
		Script.actor.spawner.spawnWith<ch5_gorgog>("gorgog_spawner", "ch5_gorgog", "ch5_border_arena_spawn_point_01", 0, -1);
		Script.actor.moveTo("ch5_gorgog", "ch5_border_arena_exit_point", null);
		Script.camera.cameraTransition("ch5_border_arena_exit_point", 1f, 3f, 1f, 0.2f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		// One second into Gorgog's walk, the exit point becomes its start position.
		Script.actor.setStartPosition("ch5_gorgog", "ch5_border_arena_exit_point");
		yield return new WaitForSeconds(4f);
		GuiMain.Instance.disableMenuOpening = false;
		Script.playHelperAnimation("ch5_border_arena_gate", "close");
		ScriptShadows.enable_controls();
		ScriptShadows.start_dialogue("dialogue_gorgog", true);
		// Saving stays off after this sequence; ch5_gorgog's death handler carries the quest on.
		ScriptShadows.disable_save();
	}
}
