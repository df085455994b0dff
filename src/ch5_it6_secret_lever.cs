/*
 * Pulling the lever plays its animation, makes it non-interactable and, one second later, runs a
 * cutscene that locks controls and skipping, moves the camera to the secret wall, opens it and
 * removes its obstacle. Controls come back seven seconds after the pull: 1 + 0.5 + 1.5 + 4
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class ch5_it6_secret_lever : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        Script.cutscene.playObjectAnimation("ch5_it6_secret_lever", "pull");
        // Turned off before the coroutine starts, so a second interaction cannot start another
        // cutscene.
        Script.obj.makeInteractable(m_object, false);

        Game.DoCoroutine(playCutscene(1f));
    }

    IEnumerator playCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);
        Game.player.StopMovement();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("secret_wall_camera", 1f, 3f, 1f, 0.2f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.5f);

        Script.playHelperAnimation("secret_wall", "open");
        // The obstacle is cleared as the open animation starts, not when it ends.
        Script.actor.setNavMeshObstacleEnabled("secret_wall_lever_obstacle", false);
        Script.fx.spawnFX("sfx_secret_wall_open_1s", "secret_wall");

        yield return new WaitForSeconds(4f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
