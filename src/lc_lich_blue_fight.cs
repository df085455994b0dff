/*
 * Starts the blue lich fight when the player enters, moving lich_blue_fight from 1 to 2 and
 * turning off saving. A cutscene then shows the lich summoning, turning hostile and raising its
 * barrier. guard_lich_BLUE's death later sets the state to 3, clears the barrier and restores
 * saving. OnWorldChange shows the obstacle mesh outside the real world only while the fight runs.
 */
using UnityEngine;
using System.Collections;

public class lc_lich_blue_fight : Trigger
{

    public lc_lich_blue_fight() { }

    void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("lich_blue_fight") == 1)
        {
            Script.quest.setQuestHelperState("lich_blue_fight",2);

            // Lich summoning zombies
            if(ScriptShadows.is_dreamworld())
            {
                // Only in the dream world is switch_to_player called, with 1 as the target, before
                // the cutscene starts.
                ScriptShadows.switch_to_player(1, true);
            }

            Game.DoCoroutine(Cutscene());
            ScriptShadows.disable_save();
        }
    }

    IEnumerator Cutscene()
    {
        // Input stays blocked through the cutscene's waits, about 5 seconds, and is restored at
        // the end.
        Game.player.SetIgnoreInput(true);

        Script.fx.spawnFXOnActor("fx_lich_summoning_1_spawner", "guard_lich_BLUE", false);


        yield return new WaitForSeconds(1);

        Script.camera.cameraTransition("guard_lich_BLUE", 1, 3, 1, 1, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return CutsceneWait.WaitForSeconds(1);

        Script.actor.cast("guard_lich_BLUE", "guard_lich_resurrect_puppets",null);

        // Summoning anim
        yield return CutsceneWait.WaitForSeconds(3);

        Script.actor.makeHostile("guard_lich_BLUE", true);
        Script.actor.setNavMeshObstacleEnabled("lich_blue_obstacle", true);
        // The barrier is named lich_blue_barrier so that guard_lich_BLUE's death can disable it.
        Script.fx.spawnFX("fx_lich_barrier_spawner", "lich_blue_obstacle", "lich_blue_barrier", false);

        Game.player.SetIgnoreInput(false);

    }

    public override void OnWorldChange(WorldType worldType)
    {
        // In the real world the mesh is hidden. In the other world it is shown only while the
        // fight state is 2; before or after the fight it is left as is.
        if(worldType == WorldType.REALWORLD)
        {
            Script.enableHelper("lich_blue_obstacle_mesh", false);
        }
        else if (Script.quest.getQuestHelperState("lich_blue_fight") == 2)
        {
            Script.enableHelper("lich_blue_obstacle_mesh", true);
        }
    }
}
