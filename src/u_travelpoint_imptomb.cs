/*
 * Handles the imperial tomb entrance only while eria is enabled, and otherwise plays the locked
 * bark. The first use while ch2_imptombopen is 1 shows a popup and runs OpenDoor. OpenDoor moves
 * the camera, ramps the emission up, opens both doors with an effect, ramps the emission back
 * down, and finally sets main1_5B to 7 and ch2_imptombentrance to 2. Only once that helper is 2
 * does a later use load ch2_imperial_tomb_III.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class u_travelpoint_imptomb : ObjectScript
{
    public override void OnInteract() 
    {
        if (ScriptShadows.is_enabled_player("eria"))
        {
            // The helper moves to 2 at once, so a second use during OpenDoor falls to the load
            // branch, which does nothing until OpenDoor sets ch2_imptombentrance.
            if (Script.quest.getQuestHelperState("ch2_imptombopen") == 1)
            {
                Script.quest.setQuestHelperState("ch2_imptombopen", 2);
                ScriptShadows.add_player_popup("#10807", 2f, VoiceoverManager.Priority.High);
                Game.DoCoroutine(OpenDoor());
            }
            else if (Script.quest.getQuestHelperState("ch2_imptombentrance") == 2)
            {
                ScriptShadows.load_level("ch2_imperial_tomb_III", "it_travelpoint_underground_flag", true);
            }
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
        }
    }

    IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("u_imptomb_cam_helper", 1f, 4f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);

        EmissionUpdater emission = gameObject.GetComponent<EmissionUpdater>();
        // Without an EmissionUpdater, the glow steps and their 1.5 s waits are skipped and the
        // doors open right after the camera wait.
        if(emission)
        {
            emission.ClearQueue();
            EmissionUpdaterAction emAction = new EmissionUpdaterAction();
            emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
            emission.AddAction(emAction);
            yield return new WaitForSeconds(1.5f);
        }

        Script.playHelperAnimation("it2_door_left", "open");
        Script.playHelperAnimation("it2_door_right", "open");
        Script.fx.spawnFX("fx_it_gate_open", "u_imptomb_fx_helper", false);

        if (emission)
        {
            yield return new WaitForSeconds(1.5f);
            emission.ClearQueue();
            EmissionUpdaterAction emAction = new EmissionUpdaterAction();
            emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
            emission.AddAction(emAction);
        }
        yield return new WaitForSeconds(0.5f);
        // The quest changes come last, after all waits, so the tomb stays unloadable until the
        // door sequence has fully played.
        Script.quest.setQuestState("main1_5B", 7);
        Script.quest.setQuestHelperState("ch2_imptombentrance", 2);
    }
    

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
