/*
 * Starts the wood miniboss fight once. On the first player entry it blocks saving and runs a
 * coroutine that frames the camera, enables the boss and walks it to its move point, closes the
 * root barrier with an effect, enables the navmesh obstacle and sets the boss on the player. The
 * miniboss's death handler reverses the roots, the obstacle and the save block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_tw2_wood_boss_trigger : Trigger
{
  private bool _entered;

  public ch3_tw2_wood_boss_trigger()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (this._entered || !this.IsPlayerTag(col))
      return;
    this._entered = true;
    Game.DoCoroutine(this.SpawnBoss());
    ScriptShadows.disable_save();
  }

  public IEnumerator SpawnBoss()
  {
    Script.camera.cameraTransition("ch3_tw2_woodboss_camera_helper", 1.5f, 2.5f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
    Script.actor.enableActor(true, "wood_elemental_miniboss");
    // Measured from entry, the roots close at about 2.2 seconds, and the obstacle and attack start
    // at about 3.5 seconds.
    yield return new WaitForSeconds(0.2f);
    Script.actor.moveTo("wood_elemental_miniboss", "ch3_tw2_woodboss_movepoint", null);
    yield return new WaitForSeconds(2f);
    Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "close");
    Script.fx.spawnFX("fx_root_closing_spawner", "tay_jungle_root_anim", false);
    yield return new WaitForSeconds(1.3f);
    Script.actor.setNavMeshObstacleEnabled("obstacle_wood_boss", true);
    Script.actor.attackPlayer("wood_elemental_miniboss");
  }
}
