/*
 * Does the same for the gate at "ch5_brazier_gate_3", which needs at least four lit braziers and
 * its own trigger helper. Moving the helper from 1 to 2 stops repeat entries. Saving is turned off
 * before the cutscene coroutine starts. The coroutine locks controls and skipping, moves the
 * camera, opens the gate and turns gate_3's two enemies on the player. After 3.5 s it restores
 * controls, skipping and saving.
 */
using UnityEngine;
using System.Collections;

public class ch5_brazier_gate_2_trigg : Trigger
{
    private string[] enemies = { "gate_3_enemy_1", "gate_3_enemy_2" };

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch5_rsc_gate_trigger_2") == 1 && Script.quest.getQuestHelperState("ch5rscBraziers") >= 4) // check trigger state
        {
            // Saving stays off until playCutscene's last line, about 5 s later with the default
            // zero delay.
            Script.quest.setQuestHelperState("ch5_rsc_gate_trigger_2", 2);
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

        Script.camera.cameraTransition("ch5_brazier_gate_3", 1.0f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.5f);

        Script.playHelperAnimation("ch5_brazier_gate_3", "open");
        Script.fx.spawnFX("sfx_door_wood_camp_open_up", "ch5_brazier_gate_3");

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
