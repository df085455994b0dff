/*
 * Runs a one-time scripted ambush when the player enters the trigger. Helper state 'ch3darkspasm'
 * moves from 1 to 2 so the ambush cannot replay, then a coroutine spawns a helper actor, walks it
 * to the player, has it cast a poison cloud, kills it and starts a dialogue. Attack is handed to
 * moveToPlayer as its callback. The rest of the sequence is paced by waits that add up to seven
 * seconds (0.5 + 0.5 + 5 + 1).
 */
using UnityEngine;
using System.Collections;

public class ch3_tw_wood_infect_trigger : Trigger
{
    public virtual void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col)) return;
        if (Script.quest.getQuestHelperState("ch3darkspasm") == 1)
        {
            // The helper state is advanced before the coroutine starts, so entering the trigger
            // again during the cutscene fails the check above and starts nothing.
            Script.quest.setQuestHelperState("ch3darkspasm", 2);
            Game.DoCoroutine(InfectCutscene());
        }
    }

    public IEnumerator InfectCutscene()
    {
        Script.camera.cameraTransition(Game.player.gameObject, 0.5f, 5.5f, 1f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);

        Actor actor = Script.actor.spawner.spawn("ch3_tw_wood_infect_spawn_helper", "wood_elemental_inf_spawner", "thorn_wood_infect_cs", 0, -1);
        actor.ignoreOcclusion = true;
        actor.switcherType = WorldType.BOTH;
        AIController ai = actor as AIController;
        ai.aiType = AIController.AIType.Following;
        actor.dropSouls = false;
        ai.deathType = PawnController.DeathType.Animation;
        yield return new WaitForSeconds(0.5f);
        // The stopping distance is set before moveToPlayer is issued, so that move uses 1.5.
        if (actor is AIController) (actor as AIController).manualMoveStopingDistance = 1.5f;
        Script.actor.moveToPlayer("thorn_wood_infect_cs", Attack);

        Script.fx.spawnFXOnActor("fx_inf_woodman_spawn_spawner", "thorn_wood_infect_cs", false);

        yield return new WaitForSeconds(5f);
        // The death plays an animation and drops no souls, per the settings above; occlusion is
        // restored only a second later.
        actor.Kill(null);
        Game.player.ActivateVisualEffect(VisualEffectType.Poison, true, false);
        yield return new WaitForSeconds(1f);
        actor.ignoreOcclusion = false;
        Script.dialogue.startDialogue("dialogue_spasm_spores", true, true);
    }
    public void Attack()
    {
        Script.actor.actorLookatPlayer("thorn_wood_infect_cs");
        Script.actor.stopActor("thorn_wood_infect_cs");
        Script.actor.cast("thorn_wood_infect_cs", "wood_elemental_enemy_poison_cloud", Game.player.gameObject, null);
    }
}
