/*
 * Drives a pressure plate that holds "second_door" open while either the player or one pushable
 * boulder is on it. Two flags track who is inside: the plate goes down when the first occupant
 * arrives and comes up when the last one leaves. The "lc_spiderwall_lure" helper state marks the
 * first press: 1 plays a camera cutscene and moves to 3, and leaving at 3 plays a closing cutscene
 * and moves to 2. Every later press and release at state 2 opens or closes the door right away.
 */
using System.Collections;
using UnityEngine;

public class lc_spiderwall_lure : Trigger
{

    /// <summary>
    /// True while the player stands on the plate.
    /// </summary>
    bool m_playerInside = false;
    /// <summary>
    /// True while a pushable obstacle is on the plate; only one is counted at a time.
    /// </summary>
    bool m_boulderInside = false;

    public void OnTriggerEnter(Collider col)
    {
        PushableObstacle obstacle = col.gameObject.GetComponent<PushableObstacle>();
        // Colliders that are neither a pushable obstacle nor the player are ignored.
        if (obstacle || IsPlayerTag(col))
        {
            // No pressure plate on dreamworld.
            if (Game.isDreamworld)
                return;

            if (IsPlayerTag(col))
            {
                m_playerInside = true;
            }
            else if (obstacle)
            {
                // A second pushable obstacle that arrives while one is already counted is ignored.
                if (m_boulderInside)
                    return;

                m_boulderInside = true;
            }

            // This is true only when exactly one occupant is present, so the plate acts on the
            // first arrival: with the player already inside, a boulder landing makes both flags
            // true and nothing repeats.
            if ((m_playerInside && !m_boulderInside) || (!m_playerInside && m_boulderInside))
            {
                GetComponent<ObjectAnimator>().PlayAnimation("down", true);
                Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "second_door_switch", false);
                // State 1 means the door has never been opened, so the first press gets the camera
                // cutscene; at any other state the door opens without one.
                if (Script.quest.getQuestHelperState("lc_spiderwall_lure") == 1)
                {
                    Script.quest.setQuestHelperState("lc_spiderwall_lure", 3);
                    Script.camera.cameraTransition("second_door_cam_point", 1f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
                    Game.DoCoroutine(OpenDoorCo());
                }
                else
                {
                    Script.playHelperAnimation("second_door", "open");
                    Script.fx.spawnFX("fx_door2_open_spawner", "second_door", false);
                    Script.actor.setNavMeshObstacleEnabled("lc_spiderlure_obstacle", false);
                }
            }
        }
    }

    /// <summary>
    /// The obstacle is cleared 3 seconds after the door animation starts, so pathing opens after
    /// the door does.
    /// </summary>
    public IEnumerator OpenDoorCo()
    {
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.playHelperAnimation("second_door", "open");
        Script.fx.spawnFX("fx_door2_open_spawner", "second_door", false);
        yield return CutsceneWait.WaitForSeconds(3f);
        Script.actor.setNavMeshObstacleEnabled("lc_spiderlure_obstacle", false);
    }

    public IEnumerator CloseDoorCo()
    {
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.playHelperAnimation("second_door", "close");
        Script.fx.spawnFX("fx_door2_open_spawner", "second_door", false);
        yield return CutsceneWait.WaitForSeconds(3f);
        // The obstacle is restored 3 seconds after the close animation starts, once the door is
        // shut.
        Script.actor.setNavMeshObstacleEnabled("lc_spiderlure_obstacle", true);
    }

    public void OnTriggerExit(Collider col)
    {
        PushableObstacle obstacle = col.gameObject.GetComponent<PushableObstacle>();
        // Exit has no dreamworld check, so the flags clear in either world.
        if (IsPlayerTag(col) || obstacle)
        {
            if (IsPlayerTag(col))
            {
                m_playerInside = false;
            }
            else if (obstacle)
            {
                // Any pushable obstacle leaving clears the flag, since only one is tracked.
                m_boulderInside = false;
            }
            // The plate rises only when neither occupant remains.
            if (!m_playerInside && !m_boulderInside)
            {
                GetComponent<ObjectAnimator>().PlayAnimation("up", true);
                Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "second_door_switch", false);
                // State 3 marks the first opening, so leaving then plays the closing cutscene and
                // moves to 2; every later release at state 2 closes the door directly.
                if (Script.quest.getQuestHelperState("lc_spiderwall_lure") == 3)
                {
                    Script.quest.setQuestHelperState("lc_spiderwall_lure", 2);
                    Script.camera.cameraTransition("second_door_cam_point", 1f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
                    Game.DoCoroutine(CloseDoorCo());
                }
                else
                {
                    Script.playHelperAnimation("second_door", "close");
                    Script.fx.spawnFX("fx_door2_open_spawner", "second_door", false);
                    Script.actor.setNavMeshObstacleEnabled("lc_spiderlure_obstacle", true);
                }
            }
        }
    }
}
