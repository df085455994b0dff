/*
 * A lever that opens the main door in a short cutscene. The interaction locks the lever and plays
 * its pull animation, then a coroutine freezes the player, moves the camera, opens the door and
 * finally hands control back.
 */
using UnityEngine;
using System.Collections;

public class ch2_sc_maindoor_lever : ObjectScript
{
    public override void OnInteract()
    {
        // Interaction is disabled first, so a second click cannot start the cutscene twice.
        ScriptShadows.disable_interaction ("ch2_sc_maindoor_lever");
        gameObject.GetComponent<ObjectAnimator> ().PlayAnimation ("pull", true);
        Game.DoCoroutine (openDoorCutscene (1.5f));
    }

    /// <summary>
    /// Timeline after `delay` (1.5 s): player stopped, controls and skip disabled, camera at +0.5
    /// s, door open and obstacle removed at +2.5 s, controls back and quest state set at +6.5 s.
    /// </summary>
    IEnumerator openDoorCutscene(float delay) {
        yield return new WaitForSeconds (delay);

        Game.player.StopMovement (false);
        ScriptShadows.disable_controls ();
        ScriptShadows.disable_cutscene_skip ();
        yield return new WaitForSeconds (0.5f);
        
        Script.camera.cameraTransition ("ch2_sc_door_camera_helper", 2f, 2f, 2f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds (2f);
        Script.playHelperAnimation ("dvere_04A", "open");
        Script.fx.spawnFX ("sfx_hexapod_metal_gate_open", "dvere_04A", false);
        ScriptShadows.remove_obstacle ("ch2_sc_maindoor_kolizia");

        yield return new WaitForSeconds (4f);

        ScriptShadows.enable_cutscene_skip ();
        ScriptShadows.enable_controls ();
        Script.quest.setQuestHelperState ("ch2_scorpioncave_door", 2);
    }

    public override void OnHit(float damage) {}
    
    public override void OnDeath() {}
}
