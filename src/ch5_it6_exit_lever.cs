/*
 * Lever that, on its single use, plays its pull animation and then opens two exit gates. The
 * camera moves to the gate point, and after half a second each gate loses its nav mesh obstacle,
 * spawns its open effect and plays its open animation.
 */
using UnityEngine;
using System.Collections;

public class ch5_it6_exit_lever : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        Script.cutscene.playObjectAnimation("ch5_it6_exit_lever", "pull", true);
        Script.obj.makeInteractable(m_object, false);

        Game.DoCoroutine(OpenGates());
    }

    public IEnumerator OpenGates() {
        // The camera transition starts at once, and both gates open together 0.5 s later in the
        // same step.
        Script.camera.cameraTransition("gate_cam_point", 3f, 2f, 0.5f, .1f, true, false, true);
        yield return new WaitForSeconds(.5f);

        Script.actor.setNavMeshObstacleEnabled("exit_gate_obstacle_01", false);
        Script.fx.spawnFX("fx_gate_open_spawner", "gate_fxpoint_01", false);
        Script.playHelperAnimation("exit_gate_01", "open");
        
        Script.actor.setNavMeshObstacleEnabled("exit_gate_obstacle_02", false);
        Script.fx.spawnFX("fx_gate_open_spawner", "gate_fxpoint_02", false);
        Script.playHelperAnimation("exit_gate_02", "open");
    }
}
