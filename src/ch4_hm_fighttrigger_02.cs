/*
 * On the first player entry while main4_7 is in state 3, this trigger enables obstacle 05 and
 * closes door 05. It turns five numbered guards, the officer and ch4_tiberius hostile, and makes
 * the guards and the officer targettable. m_entered stops the same instance from doing this twice.
 */
using UnityEngine;

public class ch4_hm_fighttrigger_02 : Trigger
{
    bool m_entered = false;
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestState("main4_7") == 3)
        {
            m_entered = true;
            Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_05", true);
            Script.playHelperAnimation("hm_door_05_right", "close");
            Script.playHelperAnimation("hm_door_05_left", "close");

            Script.actor.makeHostile("malfagon_guard_09", true);
            Script.actor.makeHostile("malfagon_guard_10", true);
            Script.actor.makeHostile("malfagon_guard_11", true);
            Script.actor.makeHostile("malfagon_guard_12", true);
            Script.actor.makeHostile("malfagon_guard_13", true);
            Script.actor.makeHostile("malfagon_guard_officer", true);
            Script.actor.makeTargettable("malfagon_guard_09", true);
            Script.actor.makeTargettable("malfagon_guard_10", true);
            Script.actor.makeTargettable("malfagon_guard_11", true);
            Script.actor.makeTargettable("malfagon_guard_12", true);
            Script.actor.makeTargettable("malfagon_guard_13", true);
            Script.actor.makeTargettable("malfagon_guard_officer", true);
            // Unlike the guards, ch4_tiberius is made hostile here but is not made targettable.
            Script.actor.makeHostile("ch4_tiberius", true);
        }
    }

}
