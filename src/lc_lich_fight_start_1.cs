/*
 * Starts the first lich fight when the player walks into this trigger in the real world while the
 * "lich_fight_1" helper state is 1. Entering moves that state to 2, so the trigger fires once,
 * resets the fight counter, turns saving off and runs the cutscene as a coroutine on Game. The
 * cutscene raises the liches, makes them hostile and closes the area with an obstacle and a
 * barrier. OnWorldChange keeps the obstacle blocking in the dreamworld and opens it in the real
 * world only while the fight has not begun.
 */
using System.Collections;
using UnityEngine;

public class lc_lich_fight_start_1 : Trigger
{
    private void OnTriggerEnter(Collider col)
    {
        // No encounter on dreamworld
        if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("lich_fight_1") == 1)
        {
            // Moving to 2 before the coroutine starts blocks a second entry from replaying the
            // cutscene.
            Script.quest.setQuestHelperState("lich_fight_1", 2);
            Script.quest.setQuestHelperState("lich_fight_1_counter", 0);
            Game.DoCoroutine(Cutscene());
            ScriptShadows.disable_save();
        }
    }

    private IEnumerator Cutscene()
    {
        // Input stays blocked for about 5 seconds (1 + 1 + 3) until the liches turn hostile, then
        // returns before the barks play.
        Game.player.SetIgnoreInput(true);
        Script.fx.spawnFX("fx_lich_summoning_3_spawner", "lc_lich_fight_helper_1", false);
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("lc_lich_fight_helper_1", 1f, 3f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1f);
        // Both liches cast together, so the 3-second wait that follows covers both casts.
        Script.actor.cast("guard_lich_1", "guard_lich_resurrect_puppets", null);
        Script.actor.cast("guard_lich_2", "guard_lich_resurrect_puppets", null);
        yield return CutsceneWait.WaitForSeconds(3f);
        Script.actor.makeHostile("guard_lich_1", true);
        Script.actor.makeHostile("guard_lich_2", true);
        // The navmesh obstacle and the barrier FX are enabled together, so the arena is closed for
        // pathing and shown closed at the same moment.
        Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_1", true);
        Script.fx.spawnFX("fx_lich_barrier_spawner", "lich_fight_obstacle_1", "lich_fight_barrier", false);
        Game.player.SetIgnoreInput(false);
        yield return CutsceneWait.WaitForSeconds(3f);
        // The bark set depends on which character the player has learned: the first branch checked
        // wins, and the last branch covers players with neither.
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            Script.showBark(Game.player, 19900, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 19901, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 19902, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            Script.showBark(Game.player, 20100, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20101, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else
        {
            Script.showBark(Game.player, 20200, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20201, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20202, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }

    public override void OnWorldChange(WorldType worldType)
    {
        // The dreamworld always keeps the obstacle on, whatever the quest state.
        if (worldType == WorldType.DREAMWORLD)
        {
            Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_1", true);
        }
        else
        {
            // In the real world the obstacle opens only if the fight has not started; at state 2
            // it stays closed to hold the player in the arena.
            if (Script.quest.getQuestHelperState("lich_fight_1") != 2)
            {
                Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_1", false);
            }
        }
    }
}
