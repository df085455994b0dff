/*
 * Starts the Sebekan fight once, when the player enters while ch4_it4_nefrit_sebekan_defeated is
 * 1. It freezes input, enables the nav-mesh obstacle, plays boss music and disables saving. A
 * coroutine then moves the camera, and after one second it spawns the barrier and turns
 * nefir_sebekan and both companions hostile. Input returns three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch4_it4_nefrit_seb_fight_trigger : Trigger
{
    protected bool m_entered = false;

    #region Methods
    public void OnTriggerEnter(Collider col)
    {

        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestHelperState("ch4_it4_nefrit_sebekan_defeated") == 1 && !m_entered)
            {
                Game.player.SetIgnoreInput(true);
                Script.actor.setNavMeshObstacleEnabled("ch4_it4_nefrit_sebekan_obstacle", true);

                m_entered = true;
                MusicPlayer.Play("bossfight_tomb");
				ScriptShadows.disable_save ();
                StartCoroutine(CS());
            }
        }
    }

    private IEnumerator CS()
    {
        Script.camera.cameraTransition("fx_barrier_sebekan_fight_helper", 1f, 2f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);

        Script.fx.spawnFX("fx_barrier_spawner", "fx_barrier_sebekan_fight_helper", "sebekan_fight_barrier_fx", false);
        // Map start made these actors non-hostile, so they begin fighting only at this point.
        Script.actor.makeHostile("nefir_sebekan", true);
        Script.actor.makeHostile("priest_companion_1", true);
        Script.actor.makeHostile("warrior_companion_1", true);
        yield return new WaitForSeconds(3f);
        Game.player.SetIgnoreInput(false);

    }
    #endregion
}
