/*
 * Starts the master smither boss fight when the player enters while the ch5_master_smither helper
 * is 1. It disables saving, moves the helper to 2 and runs a timed cutscene. The cutscene locks
 * controls, moves the camera, summons the hostile boss and raises the barrier with its obstacle.
 * Saving stays off until ch5_it5_master_smither's death handler turns it back on.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_master_smither_start_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch5_master_smither") == 1) {
            ScriptShadows.disable_save();
            // The helper is raised before the coroutine starts, so a second entry into the trigger
            // cannot start another cutscene.
            Script.quest.setQuestHelperState("ch5_master_smither", 2);
            Game.DoCoroutine(playCutscene(0.0f));
        }
    }

    private IEnumerator playCutscene(float delay) {
        yield return new WaitForSeconds(delay);

        // Disable controls.
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        ScriptShadows.disable_save();
        yield return new WaitForSeconds(0.5f);

        // Start cutscene / switch to boss fight camera.
        Script.camera.cameraTransition("it5_lever_smither_room_spawn_camera", 1.0f, 2.0f, 1.0f, 1.0f, true, false, true);
        yield return new WaitForSeconds(1.5f);

        // Summon boss.
        Script.actor.summon("ch5_it5_smither", AIController.SummonAnimation.Animation2);
        Script.actor.makeHostile("ch5_it5_smither", true);
        Script.actor.setNavMeshObstacleEnabled("it5_smither_bf_obstacle", true);
        Script.fx.enableFX(true, "fx_barrier_bf_smither");
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_smither", false);

        // Cancel cutscene.
        yield return new WaitForSeconds(2.5f);

        MusicPlayer.Play("bossfight_tomb");

        // Controls return about 4.5 s after entry, the sum of the 0.5, 1.5 and 2.5 second waits.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
