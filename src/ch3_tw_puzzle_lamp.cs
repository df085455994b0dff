/*
 * Each lamp keeps its own lit flag and its spawned flame effects for the normal and dream worlds.
 * An interaction toggles the lamp and asks the map script whether every lamp now matches its
 * solution flag. If so, all lamps are locked and the ring reveal runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch3_tw_puzzle_lamp : ObjectScript {
	public bool solutionLamp = false;

	public FX fireFxPrefab = null;
	public FX fireFxPrefabDream = null;
	public Transform fireFxPinPoint = null;
	public Transform fireFxPinPointDream = null;

	private bool m_isLit = false;
	private FX m_spawnedFireFx;
	private FX m_spawnedFireFxDream;
public override void OnHit(float damage) {}
public override void OnDeath() {}
public override void OnInteract() {
	ToggleLit();

	// Every lamp is locked before the reveal starts, so no further toggle can undo the solved
	// state.
	if ((Game.Instance.mapScript as ch3_tw_mapstart).IsPuzzleCorrect()) {
		(Game.Instance.mapScript as ch3_tw_mapstart).DisableAllLamps();
		Game.DoCoroutine(SpawnRing());
	}
}
public void ToggleLit() {
	if (m_isLit) {
		m_isLit = false;
		// The off sound plays only when a normal-world flame existed. The references are cleared
		// so that the next toggle spawns fresh effects.
		if (m_spawnedFireFx) {
			m_spawnedFireFx.FadeOut(FX.ComponentMask.All, 3);
			m_spawnedFireFx = null;
			Script.fx.spawnFX("sfx_fire_candle_off", fireFxPinPoint.position, Quaternion.identity);
		}
		if (m_spawnedFireFxDream) {
			m_spawnedFireFxDream.FadeOut(FX.ComponentMask.All, 3);
			m_spawnedFireFxDream = null;
		}
	} else {
		m_isLit = true;
		m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint).GetComponent<FX>();
		m_spawnedFireFxDream = FX.Spawn(fireFxPrefabDream, fireFxPinPointDream).GetComponent<FX>();
		Script.fx.spawnFX("sfx_fire_candle_on", fireFxPinPoint.position, Quaternion.identity);
	}
}
/// <summary>
/// This rebuilds flame effects for a lamp that is already lit, with no sound and no change of
/// state; an unlit lamp does nothing.
/// </summary>
public void Initialize() {
	if (m_isLit) {
		m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint).GetComponent<FX>();
		m_spawnedFireFxDream = FX.Spawn(fireFxPrefabDream, fireFxPinPointDream).GetComponent<FX>();
	}
}
public bool IsCorrect() {
	// A lamp is correct when its lit state equals its solution flag: a lit solution lamp or a dark
	// non-solution lamp.
	if (solutionLamp && m_isLit) return true;
	if (!solutionLamp && !m_isLit) return true;
	return false;
}
public void Disable() {
	Script.obj.makeInteractable(m_object, false);
}
public IEnumerator SpawnRing() {
	Script.camera.cameraTransition("ring_camera_helper", 1, 3.5f, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
	// The ring effect and animation start 1.3 s into the camera move, and only then is the ring
	// made interactable.
	yield return new WaitForSeconds(1.3f);
	Script.fx.spawnFX("fx_ring_spawn", "tw_ring_animator", false);
	Script.playHelperAnimation("tw_ring_animator", "spawn");
	Script.obj.makeInteractable("ch3_tw_ring");
}
}
