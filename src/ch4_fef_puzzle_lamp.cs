/*
 * One lamp of the fortress puzzle. Interacting toggles its fire. When the map script reports that
 * every lamp matches its solution flag, all lamps are locked and a coroutine raises the platform
 * and unlocks the secret chest. ch4_fef_mapstart sets solutionLamp and calls ToggleLit,
 * Initialize, IsCorrect and Disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ch4_fef_puzzle_lamp : ObjectScript
{
    public bool solutionLamp;
    public FX fireFxPrefab;

    public Transform fireFxPinPoint;

    private bool m_isLit;
    private FX m_spawnedFireFx;

    public override void OnHit(float damage) { }
    public override void OnDeath() { }
    public override void OnInteract()
    {
        ToggleLit();
        // The cast assumes the active map script is ch4_fef_mapstart. The lamp is toggled first,
        // so the check sees its new state.
        if ((Game.Instance.mapScript as ch4_fef_mapstart).IsPuzzleCorrect())
        {
            (Game.Instance.mapScript as ch4_fef_mapstart).DisableAllLamps();
            Game.DoCoroutine(RaisePlatform());
        }
    }

    public void ToggleLit()
    {
        if (m_isLit)
        {
            m_isLit = false;
            // The off sound plays only if a fire effect exists. The reference is cleared so the
            // fading effect is not touched again.
            if (m_spawnedFireFx)
            {
                m_spawnedFireFx.FadeOut(FX.ComponentMask.All, 3);
                m_spawnedFireFx = null;
                Script.fx.spawnFX("sfx_fire_candle_off", fireFxPinPoint.position, Quaternion.identity);
            }
        }
        else
        {
            m_isLit = true;
            m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint, true, true).GetComponent<FX>();
            Script.fx.spawnFX("sfx_fire_candle_on", fireFxPinPoint.position, Quaternion.identity);
        }
    }

    // Call on map start when actually lighting fire for that lamp if it should be lit.
    public void Initialize()
    {
        if (m_isLit)
        {
            m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint, true, true).GetComponent<FX>();
        }
    }

    public bool IsCorrect()
    {
        if (solutionLamp && m_isLit)
        {
            return true;
        }
        else if (!solutionLamp && !m_isLit)
        {
            return true;
        }
        return false;
    }

    public void Disable()
    {
        Script.obj.makeInteractable(m_object, false);
    }
	
	public IEnumerator RaisePlatform()
	{
        // The sequence takes about 5.3 seconds. The candle effect spawns 1 second after the camera
        // move, the platform and fence animate 0.3 seconds later, and the chest is unlocked 4
        // seconds after that.
        Script.camera.cameraTransition("puzzle_camera_helper", 1f, 3.5f, 0.5f, 0.1f, false, false, true, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
		
		yield return new WaitForSeconds(1f);
        Script.fx.spawnFX("fx_chest_candles_spawner", "puzzle_platform", false);
		yield return new WaitForSeconds(0.3f);
        Script.playHelperAnimation("puzzle_platform_animator", "up");
        Script.playHelperAnimation("puzzle_fence_animator", "down");
        yield return new WaitForSeconds(4f);
        Script.obj.makeInteractable("fef_secret_chest", true);
        Script.actor.setNavMeshObstacleEnabled("secret_chest_obstacle", false);
	}
}
