/*
 * Shared static state and helpers for the boulder puzzle, called by the lever and collider
 * scripts. Start restores the level for a save where the puzzle helper state is 1, or otherwise
 * turns off the puzzle's nav-mesh obstacle. ReleaseBoulder starts the boulder's "go" animation and
 * its rolling FX, reusing that FX on later releases. Because the fields are static, every instance
 * and caller shares one boulder state.
 */
using UnityEngine;
using System.Collections;

public class ch3_dur_boulderpuzzle : MonoBehaviour
{
    /// <summary>
    /// Set by ReleaseBoulder; cleared by OnBoulderDrop and OnSpiderDeath.
    /// </summary>
    private static bool m_boulderActive = false;
    private static float m_signalTimer;
    /// <summary>
    /// Created on the first release and respawned with OnSpawn afterward, so only one roll FX
    /// object exists.
    /// </summary>
    private static FX m_rollFX;
    
    private static Actor.OnDeathDelegateSource bul;

	public void Start()
    {
        // With state 1, both lava-splash barrier FX are spawned at their helpers. Each spawn is
        // skipped if the spawner, its FX or the helper is missing.
        if (Script.quest.getQuestHelperState("ch3_boulder_puzzle_done") == 1)
        {
            FxSpawner s = Script.getHelper("fx_lava_spash_barrier_spawner") as FxSpawner;
            Helper h = Script.getHelper("boulder_lava_spash_fx_helper_01");
            if (s != null && h != null && s.fx != null)
            {
                FX.Spawn(s.fx, h.transform, "fx_lava_flowsplash_barrier_01", true, false);
            }
            h = Script.getHelper("boulder_lava_spash_fx_helper_02");
            if (s != null && h != null && s.fx != null)
            {
                FX.Spawn(s.fx, h.transform, "fx_lava_flowsplash_barrier_02", true, false);
            }
        }
        else
        {
            Script.actor.setNavMeshObstacleEnabled("boulder_puzzle_obstacle", false);
        }
	}
	
	public void Update()
    {
	    // While active, the timer counts down and resets to 1 on reaching zero, so it keeps
	    // cycling each second. Once OnSpiderDeath sets it to 0, the > 0 test stops it.
	    if(m_boulderActive && m_signalTimer > 0)
	    {
	        m_signalTimer -= Time.deltaTime;
	        if(m_signalTimer <= 0)
            {
                m_signalTimer = 1;
            }
	    }
	}

    public static void ReleaseBoulder()
    {
        Script.playHelperAnimation("boulder_02", "go"); // Boulder move
        if(m_rollFX == null)
        {
            m_rollFX = Script.fx.spawnFX("boulderRollFx_spawner", "boulder_02", true);
        }
        else
        {
            m_rollFX.OnSpawn();
        }
        m_boulderActive = true;
    }

    public static void OnBoulderDrop()
    {
        m_boulderActive = false;
    }

    /// <summary>
    /// Fades over 3 s; does nothing if the boulder was never released.
    /// </summary>
    public static void FadeOutRollFX()
    {
        if (m_rollFX != null)
        {
            m_rollFX.FadeOut(FX.ComponentMask.All, 3f);
        }
    }

    public static IEnumerator SpawnBoulderFallenFx(float delay, string fallPointHelper)
    {
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("boulderFallenFx_spawner", fallPointHelper, false);
    }

    /// <summary>
    /// Unsubscribes itself so each spider triggers this only once.
    /// </summary>
    public static void OnSpiderDeath(Actor spider)
    {
        spider.onDeathDelegateSource -= OnSpiderDeath;
        m_boulderActive = false;
        m_signalTimer = 0;
    }
}
