/*
 * Lever for the staff door puzzle. Helper state ch3_hc_staff_puzzle counts the doors opened so
 * far, from 1 to 4. Each lever works once: the first interaction sets m_activated and turns off
 * interaction. Cutscene then waits a second, reads the shared state and opens the next door in
 * sequence with a camera cut, a gate effect, door animations and a cleared nav-mesh obstacle.
 * Which door opens depends only on that state, not on which lever was pulled.
 */
using UnityEngine;
using System.Collections;

public class ch3_hc_staff_puzzle_lever : ObjectScript
{
    private bool m_activated;

    public ch3_hc_staff_puzzle_lever() : base()
    {
    }

    public override void OnInteract()
    {
        // The flag and the call that turns off interaction keep a second use from starting another
        // cutscene on the same lever.
        if (!m_activated)
        {
            m_activated = true;
            Script.obj.makeInteractable(m_object, false);
            Game.DoCoroutine(Cutscene());
        }
    }

    public IEnumerator Cutscene()
    {
        yield return new WaitForSeconds(1f);
        // The state is advanced before the 2-second wait, so another lever's cutscene that reads
        // it in the meantime moves on to the next door. If the state is 0, or 4 or higher, nothing
        // opens, yet the lever stays used up.
        if (Script.quest.getQuestHelperState("ch3_hc_staff_puzzle") == 1)
        {
            Script.quest.setQuestHelperState("ch3_hc_staff_puzzle", 2);
            Script.camera.cameraTransition("staff_door_cam_01", 1.5f, 4f, 1.5f, 0.2f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(2f);
            Script.fx.spawnFX("fx_stone_gate_open_spawner", "staff_door_obstacle_01", false);
            Script.playHelperAnimation("staff_door_01_left", "open");
            Script.playHelperAnimation("staff_door_01_right", "open");

            // Switching off the obstacle lets nav-mesh agents path through the opened doorway.
            Script.actor.setNavMeshObstacleEnabled("staff_door_obstacle_01", false);
        }
        else if (Script.quest.getQuestHelperState("ch3_hc_staff_puzzle") == 2)
        {
            Script.quest.setQuestHelperState("ch3_hc_staff_puzzle", 3);
            Script.camera.cameraTransition("staff_door_cam_02", 1.5f, 4f, 1.5f, 0.2f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(2f);
            Script.fx.spawnFX("fx_stone_gate_open_spawner", "staff_door_obstacle_02", false);
            Script.playHelperAnimation("staff_door_02_left", "open");
            Script.playHelperAnimation("staff_door_02_right", "open");

            Script.actor.setNavMeshObstacleEnabled("staff_door_obstacle_02", false);
        }
        else if (Script.quest.getQuestHelperState("ch3_hc_staff_puzzle") == 3)
        {
            Script.quest.setQuestHelperState("ch3_hc_staff_puzzle", 4);
            // The camera holds 6 seconds here instead of 4, long enough to cover the 2-second and
            // 3-second waits before the traps come on.
            Script.camera.cameraTransition("staff_door_cam_03", 1.5f, 6f, 1.5f, 0.2f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(2f);
            Script.fx.spawnFX("fx_stone_gate_open_spawner", "staff_door_obstacle_03", false);
            Script.playHelperAnimation("staff_door_03_left", "open");
            Script.playHelperAnimation("staff_door_03_right", "open");

            Script.actor.setNavMeshObstacleEnabled("staff_door_obstacle_03", false);

            yield return new WaitForSeconds(3f);

            // Matches the map start, which turns these traps on once the state is 4.
            Script.enableHelper("fireball_traps_helper", true);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
