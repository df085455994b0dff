/*
 * Lever that stops being interactable once used and frames the bridge with a camera transition.
 * One second later it plays the bridge opening animation and sound and disables the
 * bridge_lever_obstacle nav-mesh obstacle so paths across can open. It autosaves 1.5 s after that.
 */
using UnityEngine;
using System.Collections;

public class ch5_sw_lever_bridge : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        // Turned off first so that the sequence cannot be started twice.
        Script.obj.makeInteractable(m_object, false);
		Script.camera.cameraTransition("bridge_helper", 1f, 2f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.CallCourutineWithDelay(Bridge(1f));
    }

    private IEnumerator Bridge(float delay)
    {
        yield return new WaitForSeconds(delay);

        Script.playHelperAnimation("bridge_helper", "open");
        Script.fx.spawnFXOnActor("sfx_metal_gate_close_fast_spawner", m_object);
        Script.actor.setNavMeshObstacleEnabled("bridge_lever_obstacle", false);
        yield return new WaitForSeconds(1.5f);
        ScriptShadows.autosave(false);
    }
}
