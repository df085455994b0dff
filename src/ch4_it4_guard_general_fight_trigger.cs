/*
 * Starts the guard general fight once, when the player enters while ch4_it4_guard_general_defeated
 * is 1. It freezes player input, blocks the area with the nav-mesh obstacle and barrier effect,
 * disables saving and plays boss music. A coroutine then moves the camera to guard_lich_boss, has
 * it cast its resurrect spell after one second and returns input three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch4_it4_guard_general_fight_trigger : Trigger
{
	protected bool m_entered = false;

    #region Methods
    public void OnTriggerEnter(Collider col)
	{

        if (IsPlayerTag(col))
        {                             
			// m_entered keeps a second entry from restarting the cutscene. The guard's death moves
			// the helper to 2, so the trigger also stays shut after the fight.
			if(Script.quest.getQuestHelperState("ch4_it4_guard_general_defeated") == 1 && !m_entered){
                Game.player.SetIgnoreInput(true);

                Script.actor.setNavMeshObstacleEnabled("ch4_it4_guard_general_obstacle", true);
                Script.fx.spawnFX("fx_barrier_spawner", "fx_barrier_general_fight_helper", "general_fight_barrier_fx", false);
				ScriptShadows.disable_save ();
				m_entered = true;
                MusicPlayer.Play("bossfight_tomb");
                StartCoroutine(CS());     
			}
        }
	}

    private IEnumerator CS()
    {
        Script.camera.cameraTransition("guard_lich_boss",1f, 2f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.actor.cast("guard_lich_boss", "guard_lich_resurrect_puppets", null);
        yield return new WaitForSeconds(3f);
        Game.player.SetIgnoreInput(false);

    }
    #endregion
}
