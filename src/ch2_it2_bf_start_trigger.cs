/*
 * When the player first enters this trigger while helper state "it_guardianbossdead_II" is not 2,
 * it blocks saving and raises a barrier effect and a navmesh obstacle. It then runs a coroutine
 * that plays boss music, moves the camera to the boss and, one second later, makes the boss
 * hostile and has it cast.
 */
using UnityEngine;
using System.Collections;

public class ch2_it2_bf_start_trigger : Trigger
{
    bool m_entered = false;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestHelperState ("it_guardianbossdead_II") != 2)
        {
            ScriptShadows.disable_save();
            // This is set before the coroutine starts and is never cleared, so the intro runs at
            // most once per instance even if the player re-enters.
            m_entered = true;
            Script.fx.spawnFX("fx_spawner_barrier_bf", "ch2_it2_bf_magic_barrier_helper", "fx_barrier_it2_bf", false);
            Script.actor.setNavMeshObstacleEnabled("ch2_it2_bf_obstacle", true);

            StartCoroutine(StartBf());
        }
    }

    IEnumerator StartBf()
    {
        MusicPlayer.Play("bossfight_tomb");
        Script.camera.cameraTransition("it_2_lich_boss", 1f, 2f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(1f);

        Script.actor.makeHostile("it_2_lich_boss", true);
        Script.actor.cast("it_2_lich_boss", "guard_lich_resurrect_puppets", null);
    }
}
