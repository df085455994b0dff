/*
 * Interacting with the object starts CoroutineMoveToBossArena after 0.5 seconds. It hides
 * dialogue, disables controls and cutscene skip, fades to black, teleports the player to the boss
 * flag and resets the camera. It then fades back and re-enables controls and skip.
 */
using System.Collections;
using UnityEngine;

public class ch3_hfb_travelpoint_hidden : ObjectScript
{
    public override void OnDeath()
    {

    }

    public override void OnHit(float damage)
    {

    }

    public override void OnInteract()
    {
        // Cutscene delayed because closing the map leads to an input gap too early for the fade out to look good.
        Game.DoCoroutine(CoroutineMoveToBossArena(0.5f));
    }

    public static IEnumerator CoroutineMoveToBossArena(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f);
        // This wait equals the 1-second fade duration, so the teleport and camera reset happen
        // while the screen is black.
        yield return new WaitForSeconds(1f);
        ScriptShadows.teleport_player("ch3_hid_travelpoint_boss_flag");
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f);
        // Controls return 0.7 seconds into the fade back, before it fully completes.
        yield return new WaitForSeconds(0.7f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
