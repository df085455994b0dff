/*
 * Starts the boss fight once per instance. It fires when a player collider enters while "eria" is
 * enabled and "ch2_it3_deadboss" is not 2. Saving is blocked, quest "main1_5B" goes to 9, and a
 * barrier and nav-mesh obstacle go up. A coroutine then plays music, moves the camera, makes the
 * boss hostile and has it cast.
 */
using System.Collections;
using UnityEngine;

public class ch2_it3_bossbox : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
    	if( !IsPlayerTag(col) )
    		return;
    	
        if (ScriptShadows.is_enabled_player("eria") && !m_entered && Script.quest.getQuestHelperState("ch2_it3_deadboss") != 2)
        {
            ScriptShadows.disable_save();
            // Never cleared in this class, so later entries are ignored, even after the fight
            // starts.
            m_entered = true;
            Script.quest.setQuestState("main1_5B", 9);
            Script.fx.spawnFX("fx_spawner_barrier_bf", "ch2_it3_bf_magic_barrier_helper", "fx_barrier_it3_bf", false);
            Script.actor.setNavMeshObstacleEnabled("ch2_it3_bf_obstacle", true);
            StartCoroutine(StartBf());
        }
    }

    private IEnumerator StartBf()
    {
        MusicPlayer.Play("bossfight_tomb");
        Script.camera.cameraTransition("guard_lich_it_3_boss", 1f, 2f, 1f, 4f, true, false, true,
        	IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        // The boss turns hostile 1 s after the camera transition starts, and the popup follows 2 s
        // after the cast.
        yield return new WaitForSeconds(1f);
        Script.actor.makeHostile("guard_lich_it_3_boss", true);
        Script.actor.cast("guard_lich_it_3_boss", "guard_lich_resurrect_puppets");
        yield return new WaitForSeconds(2f);
        ScriptShadows.add_player_popup("#10824", 3f);
    }
}
