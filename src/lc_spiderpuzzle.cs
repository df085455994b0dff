/*
 * Holds the static state for the rolling-boulder puzzle: whether a run is active and the FX that
 * follows the boulder. The lever calls ReleaseBoulder to start a run, and the floor colliders call
 * FadeOutRollFX and SpawnBoulderFallenFx when the boulder reaches the target or falls. Start sets
 * the puzzle obstacle from the "lc_spiderpuzzle_done" helper state.
 */
using System.Collections;
using UnityEngine;

public class lc_spiderpuzzle : MonoBehaviour
{

    public void Start()
    {
        // Only state 1 closes the obstacle, and the value 2 that the collider writes on success
        // leaves it open.
        if (Script.quest.getQuestHelperState("lc_spiderpuzzle_done") == 1)
        {
            Script.actor.setNavMeshObstacleEnabled("lc_spiderpuzzle_obstacle", true);
        }
        else
        {
            Script.actor.setNavMeshObstacleEnabled("lc_spiderpuzzle_obstacle", false);
        }
    }

    public void Update()
    {
        // While a run is active and the timer is running, it counts down and restarts at 1 second.
        if (m_spiderActive && m_signalTimer > 0f)
        {
            m_signalTimer -= Time.deltaTime;
            if (m_signalTimer <= 0f)
            {
                m_signalTimer = 1f;
            }
        }
    }

    public static void ReleaseBoulder()
    {
        Script.playHelperAnimation("boulder_02", "go");
        // The roll FX is spawned on the first release and replayed through OnSpawn on later
        // releases, so repeated attempts do not spawn extra copies.
        if (m_rollFX == null)
        {
            m_rollFX = Script.fx.spawnFX("boulderRollFx_spawner", "boulder_02", true);
        }
        else
        {
            m_rollFX.OnSpawn();
        }
        m_spiderActive = true;
    }

    public static void OnBoulderDrop()
    {
        m_spiderActive = false;
    }

    public static void FadeOutRollFX()
    {
        if (m_rollFX != null)
        {
            m_rollFX.FadeOut(FX.ComponentMask.All, 3f);
        }
    }

    public static IEnumerator SpawnBoulderFallenFx( float delay, string fallPointHelper )
    {
        yield return new WaitForSeconds( delay );

        Script.fx.spawnFX( "boulderFallenFx_spawner", fallPointHelper, false );
    }

    public static string spiderUniqueName = "spiderPuzzle";

    public static void OnSpiderDeath(Actor spider)
    {
        // The handler removes itself so the death event does not call it again.
        spider.onDeathDelegateSource -= OnSpiderDeath;

        m_spiderActive = false;
        m_signalTimer = 0f;
    }

    static bool m_spiderActive = false;

    static float m_signalTimer = 0f;

    static FX m_rollFX;
}
