/*
 * Holds static helpers that the lever and collider scripts call to drive the boulder. It keeps one
 * shared roll effect in a static field, and Start sets the spider-puzzle obstacle from quest
 * state.
 */
using UnityEngine;
using System.Collections;

public class ch2_it2_puzzle : MonoBehaviour
{
    /// <summary>
    /// Static, so every caller shares one roll effect. The first release spawns it, and later
    /// releases replay it through OnSpawn instead of spawning a second one.
    /// </summary>
    static FX m_rollFX = null;

    public void Start()
    {
        // The obstacle is enabled only when the state is exactly 1. A value of 0 or 2 leaves it
        // disabled.
        if (Script.quest.getQuestHelperState("ch2_it2_puzzle_done") == 1)
        {
            Script.actor.setNavMeshObstacleEnabled("lc_spiderpuzzle_obstacle", true);
        }
        else
        {
            Script.actor.setNavMeshObstacleEnabled("lc_spiderpuzzle_obstacle", false);
        }
    }

    public static void ReleaseBoulder()
    {       
        Script.playHelperAnimation("boulder_02", "go");
        Script.playHelperAnimation("boulder_hole_pusher", "push");
        Script.playHelperAnimation("hole_door", "open");

        if (m_rollFX == null)
        {
            m_rollFX = Script.fx.spawnFX("boulderRollFx_spawner", "boulder_02", true);            
        }
        else
        {
            m_rollFX.OnSpawn();
        }     
    }

    /// <summary>
    /// Does nothing if no boulder has been released yet, since the effect is still null.
    /// </summary>
    public static void FadeOutRollFX()
    {
        if (m_rollFX != null)
        {
            m_rollFX.FadeOut(FX.ComponentMask.All, 3f);
        }
    }

    /// <summary>
    /// Meant to run through Game.DoCoroutine. It waits `delay` seconds, then spawns the landing
    /// effect at the named helper.
    /// </summary>
    public static IEnumerator  SpawnBoulderFallenFx(float delay, string fallPointHelper)
    {
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("boulderFallenFx_spawner", fallPointHelper, false);
    }
}
