/*
 * Each lamp toggles its own lit state and fire effect when interacted with, then asks the oasis
 * map script whether the whole puzzle is solved. On success, every lamp is locked and a coroutine
 * raises the platform and unlocks the secret chest. The map script decides which lamps are
 * solution lamps and which start lit.
 */
using UnityEngine;
using System.Collections;

public class ch2_oa_puzzle_lamp : ObjectScript {

	public bool solutionLamp = false;
	public FX fireFxPrefab;
	public Transform fireFxPinPoint;
	private bool m_isLit = false;
	private FX m_spawnedFireFx;

	public override void OnHit( float damage ) {

	}

	public override void OnDeath () {

	}

	/// <summary>
	/// The toggle must come before the check, because IsPuzzleCorrect reads the new lit state.
	/// </summary>
	public override void OnInteract() {
		ToggleLit();
		if( ( Game.Instance.mapScript as ch2_oa_mapscript ).IsPuzzleCorrect() ) {
			( Game.Instance.mapScript as ch2_oa_mapscript ).DisableAllLamps();
			Game.DoCoroutine( RaisePlatform() );
		}
	}

	public void ToggleLit() {
		// When turning off, the fire fades over three seconds, and the off sound plays only if a
		// fire effect existed.
		if( m_isLit ) {
			m_isLit = false;
			if( m_spawnedFireFx ) {
				m_spawnedFireFx.FadeOut( FX.ComponentMask.All, 3f );
				m_spawnedFireFx = null;
				Script.fx.spawnFX( "sfx_fire_candle_off", fireFxPinPoint.position, Quaternion.identity );
			}
		} else {
			m_isLit = true;
			m_spawnedFireFx = ( FX.Spawn( fireFxPrefab, fireFxPinPoint, true, true ) ).GetComponent<FX>();
			Script.fx.spawnFX( "sfx_fire_candle_on", fireFxPinPoint.position, Quaternion.identity );
		}
	}

	/// <summary>
	/// Respawns the fire for an already lit lamp without the toggle's sound.
	/// </summary>
	public void Initialize() {
		if( m_isLit ) {
			m_spawnedFireFx = ( FX.Spawn( fireFxPrefab, fireFxPinPoint, true, true ) ).GetComponent<FX>();
		}
	}

	/// <summary>
	/// Correct when the lit state equals solutionLamp: either a lit solution lamp or an unlit other
	/// lamp.
	/// </summary>
	public bool IsCorrect() {
		if( solutionLamp && m_isLit ) {
			return true;
		}
		if( !solutionLamp && !m_isLit ) {
			return true;
		}
		return false;
	}

	public void Disable() {
		Script.obj.makeInteractable( m_object, false );
	}

	/// <summary>
	/// Runs about 5.3 seconds in total: camera, stone sound at 1 s, platform animation at 1.3 s,
	/// and the chest and its path unlock at 5.3 s.
	/// </summary>
	public IEnumerator RaisePlatform() {
		Script.camera.cameraTransition( "puzzle_camera_helper", 1.0f, 3.5f, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		yield return new WaitForSeconds( 1.0f );
		Script.fx.spawnFX( "sfx_heavy_stone_altair_rising", "puzzle_platform", false );
		yield return new WaitForSeconds( 0.3f );
		Script.playHelperAnimation( "puzzle_platform", "up" );
		yield return new WaitForSeconds( 4.0f );
		Script.obj.makeInteractable( "oa_secret_chest", true );
		Script.actor.setNavMeshObstacleEnabled( "secret_chest_obstacle", false );
	}
}
