/*
 * Trigger that wakes the sleeping guard at once when the player enters while helper
 * "ti_sleepingguard_waken" is 1. The coroutine makes the guard hostile toward player and allies
 * and plays a sound. It then spawns three steel wardens at the door spawn points, each set to
 * ignore occlusion, attack the player and chase within 100. Unlike ti_movement_detection, it
 * leaves controls and camera with the player.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ti_wakeup_guard : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (this.IsPlayerTag(col) && Script.quest.getQuestHelperState("ti_sleepingguard_waken") == 1)
        {
            // The state moves to 2 before the coroutine starts, so a second entry here cannot
            // start it again.
            Script.quest.setQuestHelperState("ti_sleepingguard_waken", 2);
            Script.CallCourutineWithDelay(watchSleepingGuardWakeUp());
        }
    }

    public IEnumerator watchSleepingGuardWakeUp()
    {
        yield return new WaitForSeconds(0.0f);


        string[] masks = { "player", "ally" };
        Script.actor.setAttackMask("ti_sleepingguard", masks);
        Script.actor.makeHostile("ti_sleepingguard", true);
        Script.actor.attackPlayer("ti_sleepingguard");

        Script.fx.spawnFX("sfx_fighters_appear_03", "sfx_fighters_appear_03", false);


        Script.actor.setChaseRadius("ti_sleepingguard", 100.0f, 100.0f);
        ScriptShadows.spawn_actor_object("ti_door_spawnpoint01", "steel_warden_enemy", "nemek_sleeping_guard01", string.Empty, 1.0f, 0.0f, 0.0f);
        ScriptShadows.spawn_actor_object("ti_door_spawnpoint02", "steel_warden_enemy", "nemek_sleeping_guard02", string.Empty, 1.0f, 0.0f, 0.0f);
        ScriptShadows.spawn_actor_object("ti_door_spawnpoint03", "steel_warden_enemy", "nemek_sleeping_guard03", string.Empty, 1.0f, 0.0f, 0.0f);

        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard01", true);
        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard02", true);
        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard03", true);

        Script.actor.attackPlayer("nemek_sleeping_guard01");
        Script.actor.setChaseRadius("nemek_sleeping_guard01", 100.0f, 100.0f);
        // The 0.1 second gaps make the three wardens begin their attacks one after another rather
        // than in the same frame.
        yield return new WaitForSeconds(0.1f);
        Script.actor.attackPlayer("nemek_sleeping_guard02");
        Script.actor.setChaseRadius("nemek_sleeping_guard02", 100.0f, 100.0f);
        yield return new WaitForSeconds(0.1f);
        Script.actor.attackPlayer("nemek_sleeping_guard03");
        Script.actor.setChaseRadius("nemek_sleeping_guard03", 100.0f, 100.0f);
    }
}
