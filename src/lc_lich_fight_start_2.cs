/*
 * Starts the second lich fight when the player enters this trigger in the real world while
 * "lich_fight_2" is 1, moving it to 2 and resetting its counter so it only fires once. The
 * cutscene moves the camera to three helpers in turn, and each lich casts at its own helper. After
 * that all three turn hostile and two obstacles close. Unlike the first fight, saving is left on.
 * OnWorldChange toggles only "lich_fight_obstacle_2": it is on in the dreamworld, and in the real
 * world it opens unless the fight has started.
 */
using System.Collections;
using UnityEngine;

public class lc_lich_fight_start_2 : Trigger
{
    private void OnTriggerEnter(Collider col)
    {
        // No encounter on dreamworld
        if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("lich_fight_2") == 1)
        {
            // Setting state 2 before the coroutine runs keeps a later entry from passing the == 1
            // check.
            Script.quest.setQuestHelperState("lich_fight_2", 2);
            Script.quest.setQuestHelperState("lich_fight_2_counter", 0);
            Game.DoCoroutine(Cutscene());
        }
    }

    private IEnumerator Cutscene()
    {
        // Input is blocked for about 13 seconds (1 + three rounds of 1 + 3) while the three liches
        // are shown one after another.
        Game.player.SetIgnoreInput(true);
        yield return new WaitForSeconds(1f);
        // The first two camera shots hold for 6 seconds and the last for 3, which spans each cast
        // and its following wait.
        Script.camera.cameraTransition("lc_lich_fight_helper_2", 1f, 6f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.actor.cast("guard_lich_3", "guard_lich_resurrect_puppets", null);
        yield return CutsceneWait.WaitForSeconds(3f);

        Script.camera.cameraTransition("lc_lich_fight_helper_3", 1f, 6f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.actor.cast("guard_lich_4", "guard_lich_resurrect_puppets", null);
        yield return CutsceneWait.WaitForSeconds(3f);

        Script.camera.cameraTransition("lc_lich_fight_helper_4", 1f, 3f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1f);
        Script.actor.cast("guard_lich_5", "guard_lich_resurrect_puppets", null);
        yield return CutsceneWait.WaitForSeconds(3f);

        // The liches turn hostile only after all three casts, so none of them attacks while the
        // camera is still moving.
        Script.actor.makeHostile("guard_lich_3", true);
        Script.actor.makeHostile("guard_lich_4", true);
        Script.actor.makeHostile("guard_lich_5", true);
        Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_2", true);
        Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_3", true);


        Game.player.SetIgnoreInput(false);
    }

    public override void OnWorldChange(WorldType worldType)
    {
        if (worldType == WorldType.DREAMWORLD)
        {
            Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_2", true);
        }
        else
        {
            // While the fight is running (state 2) the obstacle stays on in the real world, and it
            // opens for any other state.
            if (Script.quest.getQuestHelperState("lich_fight_2") != 2)
            {
                Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_2", false);
            }
        }
    }
}
