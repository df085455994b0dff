/*
 * Trigger near the sleeping guard that sets off an ambush if the player moves too fast inside it.
 * On entry the player is remembered only while helper state "ti_sleepingguard_waken" is 1, and on
 * exit it is forgotten. On each stay call while a player is remembered in the real world, an agent
 * speed at or above speedLimit disables the trigger and starts a coroutine. The coroutine takes
 * control away, shows the guard and three spawned steel wardens attacking, sets the helper state
 * to 2, makes the guard hostile and then gives control back.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ti_movement_detection : Trigger
{
    /// <summary>
    /// Non-null only while a player who entered during helper state 1 is inside, and OnTriggerStay
    /// acts only then.
    /// </summary>
    private PlayerController player = null;
    public float speedLimit = 5.0f;


    public void OnTriggerEnter(Collider col)
    {
        if (this.IsPlayerTag(col))
        {
            if (Script.quest.getQuestHelperState("ti_sleepingguard_waken") == 1)
            {
                player = col.gameObject.GetComponent<PlayerController>();
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (this.IsPlayerTag(col))
        {
            player = null;
        }
    }

    public void OnTriggerStay(Collider col)
    {
        if (player != null)
        {
            // Example: with speedLimit 5, a player moving at 4.9 goes unnoticed while 5.0 sets off
            // the ambush; in the dream world speed is ignored.
            if (player.agent.velocity.magnitude >= speedLimit && Game.isDreamworld == false)
            {
                // Deactivating this trigger first stops further OnTriggerStay calls, so the
                // sequence is started only once.
                this.gameObject.SetActive(false);
                Script.CallCourutineWithDelay(watchSleepingGuardWakeUp());
            }
        }
    }

    public IEnumerator watchSleepingGuardWakeUp()
    {
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        ScriptShadows.follow_actor("ti_sleepingguard");
        yield return new WaitForSeconds(1.0f);

        Script.fx.spawnFX("sfx_fighters_appear_01", "sfx_fighters_appear_01", false);
        yield return new WaitForSeconds(1.0f);


        ScriptShadows.spawn_actor_object("ti_door_spawnpoint01", "steel_warden_enemy", "nemek_sleeping_guard01", string.Empty, 1.0f, 0.0f, 0.0f);
        ScriptShadows.spawn_actor_object("ti_door_spawnpoint02", "steel_warden_enemy", "nemek_sleeping_guard02", string.Empty, 1.0f, 0.0f, 0.0f);
        ScriptShadows.spawn_actor_object("ti_door_spawnpoint03", "steel_warden_enemy", "nemek_sleeping_guard03", string.Empty, 1.0f, 0.0f, 0.0f);

        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard01", true);
        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard02", true);
        Script.actor.setIgnoreOcclusion("nemek_sleeping_guard03", true);


        Script.actor.attackPlayer("nemek_sleeping_guard01");
        Script.actor.setChaseRadius("nemek_sleeping_guard01", 100.0f, 100.0f);
        yield return new WaitForSeconds(0.1f);
        Script.actor.attackPlayer("nemek_sleeping_guard02");
        Script.actor.setChaseRadius("nemek_sleeping_guard02", 100.0f, 100.0f);
        yield return new WaitForSeconds(0.1f);
        Script.actor.attackPlayer("nemek_sleeping_guard03");
        Script.actor.setChaseRadius("nemek_sleeping_guard03", 100.0f, 100.0f);
        yield return new WaitForSeconds(0.1f);

        ScriptShadows.follow_actor("ti_door_spawnpoint01");
        yield return new WaitForSeconds(1.0f);

        // Moving the helper state to 2 keeps OnTriggerEnter here and in ti_wakeup_guard from
        // arming again.
        Script.quest.setQuestHelperState("ti_sleepingguard_waken", 2);

        yield return new WaitForSeconds(1.0f);

        // waken up guard
        this.player = null;
        Script.actor.makeHostile("ti_sleepingguard", true);

        string[] masks = { "player", "ally" };
        Script.actor.setAttackMask("ti_sleepingguard", masks);
        Script.actor.attackPlayer("ti_sleepingguard");
        Script.actor.setChaseRadius("ti_sleepingguard", 100.0f, 100.0f);

        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset(null);

        yield return new WaitForSeconds(1.0f);

        // Skip and controls are given back only after the camera reset, undoing the disables at
        // the start of the sequence.
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
    }
}
