/*
 * When the player first enters this trigger while quest main4_7 is in state 3, a coroutine runs a
 * scripted escape. It first reconfigures nav mesh obstacles and plays door open and close
 * animations. It then has ch4_tiberius bark and walk to a move point. After 5.5 seconds four
 * guards become hostile and targettable, door 03 closes along with its obstacle, and ch4_tiberius
 * is teleported to that same point.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ch4_hm_fighttrigger_01 : Trigger
{
    /// <summary>
    /// This is set on the first qualifying entry and never cleared here, so the sequence runs at
    /// most once per instance.
    /// </summary>
    bool m_entered = false;
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestState("main4_7") == 3)
        {
            m_entered = true;
            Game.DoCoroutine(TiberiusEscape());
        }
    }

    /// <summary>
    /// The coroutine is public and static and touches everything by name, so it needs no instance
    /// of the trigger.
    /// </summary>
    public static IEnumerator TiberiusEscape()
    {
        Script.camera.cameraTransition("tiberius_fight_cam_02", 0.5f, 5, 0.5f, 0.1f, false);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_03", false);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_05", false);
        Script.playHelperAnimation("hm_door_01_right", "close");
        Script.playHelperAnimation("hm_door_01_left", "close");
        Script.playHelperAnimation("hm_door_02_right", "close");
        Script.playHelperAnimation("hm_door_02_left", "close");
        Script.playHelperAnimation("hm_door_03_right", "open");
        Script.playHelperAnimation("hm_door_03_left", "open");
        Script.playHelperAnimation("hm_door_05_right", "open");
        Script.playHelperAnimation("hm_door_05_left", "open");
        yield return new WaitForSeconds(0.5f);

        Script.showBark("ch4_tiberius", 11361, 2, VoiceoverManager.Priority.High);
        Script.actor.moveTo("ch4_tiberius", "tiberius_fight_move_point_02");
        yield return new WaitForSeconds(5.5f);

        Script.actor.makeHostile("malfagon_guard_05", true);
        Script.actor.makeHostile("malfagon_guard_06", true);
        Script.actor.makeHostile("malfagon_guard_07", true);
        Script.actor.makeHostile("malfagon_guard_08", true);
        Script.actor.makeTargettable("malfagon_guard_05", true);
        Script.actor.makeTargettable("malfagon_guard_06", true);
        Script.actor.makeTargettable("malfagon_guard_07", true);
        Script.actor.makeTargettable("malfagon_guard_08", true);

        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_03", true);
        Script.playHelperAnimation("hm_door_03_right", "close");
        Script.playHelperAnimation("hm_door_03_left", "close");
        // Teleporting to the point that moveTo targeted places ch4_tiberius there even if the walk
        // had not finished during the 5.5 second wait.
        Script.actor.actorTeleport("ch4_tiberius", "tiberius_fight_move_point_02");
    }

}
