/*
 * Springs a wasp ambush the first time the player enters outside the dreamworld. Six wasps are
 * spawned at their helpers and the camera cuts to the ambush. After 0.2 seconds, MoveWasps sends
 * three wasps to each of two move helpers and sets their start positions and chase radius.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_wasp_ambush : Trigger
{
  private bool _entered;

  public ch3_tw2_wasp_ambush()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    // _entered is set only after the dreamworld check passes, so an entry while in the dreamworld
    // still leaves the ambush armed for a later entry.
    if (this._entered || !this.IsPlayerTag(col) || ScriptShadows.is_dreamworld())
      return;
    this._entered = true;
    // The names wasp_ambush_01 to 06 given here are the ones MoveWasps addresses, so the two lists
    // must match.
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_01", "wasp_spawner", "wasp_ambush_01", 0, -1);
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_02", "wasp_spawner", "wasp_ambush_02", 0, -1);
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_03", "wasp_spawner", "wasp_ambush_03", 0, -1);
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_04", "wasp_spawner", "wasp_ambush_04", 0, -1);
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_05", "wasp_spawner", "wasp_ambush_05", 0, -1);
    Script.actor.spawner.spawn("ch3_tw2_wasp_ambush_helper_06", "wasp_spawner", "wasp_ambush_06", 0, -1);
    Script.camera.cameraTransition("ch3_tw2_wasp_ambush_camera_helper", 1f, 2.5f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
    // MoveWasps is static and takes no arguments, so it fits the MethodNoArgs delegate. The short
    // delay follows the spawn calls above.
    Script.CallWithDelay(0.2f, new Game.MethodNoArgs(ch3_tw2_wasp_ambush.MoveWasps));
  }

  public static void MoveWasps()
  {
    Script.actor.moveTo("wasp_ambush_01", "ch3_tw2_wasp_ambush_move_helper_01", null);
    Script.actor.moveTo("wasp_ambush_02", "ch3_tw2_wasp_ambush_move_helper_01", null);
    Script.actor.moveTo("wasp_ambush_03", "ch3_tw2_wasp_ambush_move_helper_01", null);
    Script.actor.moveTo("wasp_ambush_04", "ch3_tw2_wasp_ambush_move_helper_02", null);
    Script.actor.moveTo("wasp_ambush_05", "ch3_tw2_wasp_ambush_move_helper_02", null);
    Script.actor.moveTo("wasp_ambush_06", "ch3_tw2_wasp_ambush_move_helper_02", null);
    // Each wasp's start position is the helper it was sent to: 01 to 03 use move helper 01, and 04
    // to 06 use move helper 02.
    Script.actor.setStartPosition("wasp_ambush_01", "ch3_tw2_wasp_ambush_move_helper_01");
    Script.actor.setStartPosition("wasp_ambush_02", "ch3_tw2_wasp_ambush_move_helper_01");
    Script.actor.setStartPosition("wasp_ambush_03", "ch3_tw2_wasp_ambush_move_helper_01");
    Script.actor.setStartPosition("wasp_ambush_04", "ch3_tw2_wasp_ambush_move_helper_02");
    Script.actor.setStartPosition("wasp_ambush_05", "ch3_tw2_wasp_ambush_move_helper_02");
    Script.actor.setStartPosition("wasp_ambush_06", "ch3_tw2_wasp_ambush_move_helper_02");
    // Every wasp gets the same pair of values, 20 and 21.
    Script.actor.setChaseRadius("wasp_ambush_01", 20f, 21f);
    Script.actor.setChaseRadius("wasp_ambush_02", 20f, 21f);
    Script.actor.setChaseRadius("wasp_ambush_03", 20f, 21f);
    Script.actor.setChaseRadius("wasp_ambush_04", 20f, 21f);
    Script.actor.setChaseRadius("wasp_ambush_05", 20f, 21f);
    Script.actor.setChaseRadius("wasp_ambush_06", 20f, 21f);
  }
}
