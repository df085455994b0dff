/*
 * Starts the red lich fight when the player enters while "lich_red_fight" is 1, with no dreamworld
 * check, moving it to 2 and turning saving off. The cutscene runs the summoning FX and the cast,
 * makes the lich hostile, then enables two obstacles and their barrier FX. OnWorldChange keeps the
 * obstacles and a separate mesh helper in step with the world and with whether the fight has
 * started.
 */
using System.Collections;
using UnityEngine;

public class lc_lich_red_fight : Trigger
{
    private void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("lich_red_fight") == 1)
        {
            // State 2 means the fight has started, and OnWorldChange reads it to decide which
            // blockers stay.
            Script.quest.setQuestHelperState("lich_red_fight", 2);
            Game.DoCoroutine(Cutscene());
            ScriptShadows.disable_save();
        }
    }

    private IEnumerator Cutscene()
    {
        // Input is blocked for about 5 seconds (1 + 1 + 3) and returns once the obstacles and
        // barriers are in place.
        Game.player.SetIgnoreInput(true);
        Script.fx.spawnFXOnActor("fx_lich_summoning_2_spawner", "guard_lich_RED", false);
        yield return new WaitForSeconds(1);
        Script.camera.cameraTransition("guard_lich_RED", 1f, 3f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.actor.cast("guard_lich_RED", "guard_lich_resurrect_puppets", null);
        yield return CutsceneWait.WaitForSeconds(3f);
        Script.actor.makeHostile("guard_lich_RED", true);

        Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle", true);
        Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle2", true);
        Script.fx.spawnFX("fx_lich_barrier_spawner", "lich_red_obstacle2", "lich_red_barrier2", false);
        Script.fx.spawnFX("fx_lich_barrier_spawner", "lich_red_obstacle", "lich_red_barrier", false);
        Game.player.SetIgnoreInput(false);
    }

    public override void OnWorldChange(WorldType worldType)
    {
        if (worldType == WorldType.DREAMWORLD)
        {
            // In the dreamworld before the fight, the mesh is hidden and only the second obstacle
            // is opened; after the fight has started the mesh is shown as a dreamworld blocker.
            if (Script.quest.getQuestHelperState("lich_red_fight") != 2)
            {
                Script.enableHelper("lich_red_obstacle_mesh", false);
                Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle2", false);
            }
            else
            {
                Script.enableHelper("lich_red_obstacle_mesh", true);
            }
        }
        else
        {
            // In the real world before the fight both obstacles open, and the mesh helper is
            // hidden whatever the quest state.
            if (Script.quest.getQuestHelperState("lich_red_fight") != 2)
            {
                Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle", false);
                Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle2", false);
            }
            Script.enableHelper("lich_red_obstacle_mesh", false);
        }
    }
}
