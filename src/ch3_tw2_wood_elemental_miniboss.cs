/*
 * When the miniboss dies, waits one second and reopens the root barrier with its effect. Two
 * seconds later it removes the navmesh obstacle, re-enables saving and autosaves. Hits and
 * interactions do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_tw2_wood_elemental_miniboss : ActorScript
{
  public ch3_tw2_wood_elemental_miniboss()
  {
  }

  public override void OnInteract()
  {
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnDeath()
  {
    Game.DoCoroutine(this.RootsOpen());
  }

  public IEnumerator RootsOpen()
  {
    yield return new WaitForSeconds(1f);
    Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "open");
    Script.fx.spawnFX("fx_root_opening_spawner", "tay_jungle_root_anim", false);
    yield return new WaitForSeconds(2f);
    Script.actor.setNavMeshObstacleEnabled("obstacle_wood_boss", false);
    // This lifts the save block set by the wood boss trigger when the fight began.
    ScriptShadows.enable_save();
    ScriptShadows.autosave(false);
  }
}
