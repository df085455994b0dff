/*
 * Interactable that opens the smither room through a short cutscene. After 0.5 s it locks
 * controls, jumps the camera to the room, plays the open animation with stone and dust effects and
 * an optional camera shake. It then removes the room's nav mesh obstacle and gives control back.
 * It can be used once, since interaction is turned off first.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_open_smither_room : ObjectScript
{
    private ShakeCamera shakeCamera;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void Start()
    {
        // ShakeCamera is optional; when the component is absent, GetComponent gives null and the
        // cutscene skips the shake.
        shakeCamera = GetComponent<ShakeCamera>();
    }

    public override void OnInteract()
    {
        m_object.isInteractable = false;
        Game.DoCoroutine(playCutScene(0.5f));
    }

    private IEnumerator playCutScene(float delay) {
        yield return new WaitForSeconds(delay);

        // Disable controls.
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        yield return new WaitForSeconds(0.5f);

        // Switch camera to area.
        Script.camera.cameraTransition("it5_lever_smither_room_animator_camera", 1.0f, 3.0f, 1.0f, 0.1f, false, false, false, IsometricCamera.TransitionMode.FadedJump);
        yield return new WaitForSeconds(1.5f);

        // Play bridge animation.
        Script.playHelperAnimation("it5_lever_smither_room_animator", "open");
        Script.fx.spawnFX("sfx_stone_object_moving_2s_spawner", "it5_lever_smither_room_animator", false);
        Script.fx.spawnFX("fx_dust_stone_door_2s_imp5_spawner", "it5_lever_smither_room_animator", false);

        // If we have a shake camera component, shake the camera.
        if (shakeCamera) {
            Script.camera.shake(shakeCamera.strenght, shakeCamera.duration);
        }

        // Cancel cutscene.
        yield return new WaitForSeconds(3.5f);

        // Remove obstacle.
        Script.actor.setNavMeshObstacleEnabled("it5_smither_room_obstacle", false);

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
