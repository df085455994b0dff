/*
 * Opens the first brazier gate when the player enters this trigger after at least two braziers are
 * lit. It plays a short camera cutscene and sends the two gate enemies after the player.
 * OnTriggerEnter checks the trigger helper, moves it from 1 to 2, turns saving off and starts
 * playCutscene through Game.DoCoroutine. The coroutine locks controls and cutscene skipping, opens
 * the gate, and gives back controls, skipping and saving 3.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ch5_brazier_gate_1_trigg : Trigger
{
    private string[] enemies = { "gate_1_enemy_1", "gate_1_enemy_2" };

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch5_rsc_gate_trigger_1") == 1 && Script.quest.getQuestHelperState("ch5rscBraziers") >= 2) // check trigger state
        {
            // Moving the helper off 1 stops later entries from passing the check above.
            Script.quest.setQuestHelperState("ch5_rsc_gate_trigger_1", 2);
            ScriptShadows.disable_save();
            Game.DoCoroutine(playCutscene());
        }
    }

    private IEnumerator playCutscene(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        Script.actor.stopPlayer();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        Script.camera.cameraTransition("ch5_brazier_gate_1", 1.0f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default , IsometricCamera.TransitionFlags.HandyCamEffect);
        // The gate stays shut for 1.5 s after the one-second camera move begins.
        yield return new WaitForSeconds(1.5f);

        Script.playHelperAnimation("ch5_brazier_gate_1", "open");
        Script.fx.spawnFX("sfx_door_wood_camp_open_up", "ch5_brazier_gate_1");

        for (int i = 0; i < enemies.Length; ++i)
        {
            Script.actor.makeHostile(enemies[i], true);
            Script.actor.attackPlayer(enemies[i]);
        }

        yield return new WaitForSeconds(3.5f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_save();
    }
}
