/*
 * Controls one lamp of a lighting puzzle. Interacting toggles the lamp's fire effect and sound,
 * then asks the map script whether every lamp matches. When they all match, all lamps are disabled
 * and RaisePlatform plays a camera move, raises the platform and unlocks the chest. Initialize
 * restores the fire effect for a lamp that is already lit, without the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsm_puzzle_lamp : ObjectScript 
{
	public bool solutionLamp;
	public FX fireFxPrefab;
	public Transform fireFxPinPoint;

	private bool m_isLit;
	private FX m_spawnedFireFx;
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ToggleLit();
		if((Game.Instance.mapScript as ch5_red_smoke_mountain_mapscript).IsPuzzleCorrect() == true)
		{
			(Game.Instance.mapScript as ch5_red_smoke_mountain_mapscript).DisableAllLamps();
			Game.DoCoroutine(RaisePlatform( ));
		}
	}

	public void ToggleLit()
	{
		if(m_isLit)
		{
			m_isLit = false;
			// The off sound plays only when a fire effect was actually spawned.
			if(m_spawnedFireFx)
			{
				m_spawnedFireFx.FadeOut();
				m_spawnedFireFx = null;
				Script.fx.spawnFX("sfx_fire_candle_off", fireFxPinPoint.position, Quaternion.identity);
			}
		}
		else
		{
			m_isLit = true;
			m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint).GetComponent<FX>();
			Script.fx.spawnFX("sfx_fire_candle_on", fireFxPinPoint.position, Quaternion.identity);
		}
	}

	public void Initialize()
	{
		if(m_isLit)
		{
			m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint).GetComponent<FX>();
		}
	}

	public bool IsCorrect()
	{
		// A lamp is correct when its lit state equals solutionLamp: a solution lamp must be lit,
		// and any other lamp must be dark.
		if(solutionLamp && m_isLit || !solutionLamp && !m_isLit)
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
		Script.camera.cameraTransition("puzzle_camera_helper", 1f, 3.5f, 0.5f, 0.1f, true, false, true);

		yield return new WaitForSeconds(1f);
		Script.fx.spawnFX("sfx_heavy_stone_altair_rising", "sfx_heavy_stone_altair_rising");
		yield return new WaitForSeconds(0.3f);
		Script.playHelperAnimation("puzzle_platform", "up");

		// Four seconds after the rise starts, the chest is unlocked and both nav obstacles are
		// switched off.
		yield return new WaitForSeconds(4f);
		Script.obj.makeInteractable("ch5_rsm_puzzle_chest", true);
		Script.actor.setNavMeshObstacleEnabled("puzzle_area_obstacle", false);
		Script.actor.setNavMeshObstacleEnabled("puzzle_area_obstacle2", false);

	}
}
