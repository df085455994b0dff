/*
 * Interacting starts a faded camera jump to the boulder area and makes the object
 * non-interactable. A timed coroutine then plays the boulder and door animations and swaps the
 * static boulder mesh for the rolling boulder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_ic_boulder : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		Script.camera.cameraTransition("boulder_camera_helper", 1.5f, 3f, 1.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.obj.makeInteractable(m_object, false);
		Game.DoCoroutine(SpawnBoulder());
	}

	private IEnumerator SpawnBoulder()
	{
		yield return new WaitForSeconds(2f);
		Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "boulder_camera_helper", false);
		Script.playHelperAnimation("boulder_anim_helper", "go");
		Script.playHelperAnimation("boulder_door_anim", "open");
		// This 3.5 s lets the slide animations play before the swap.
		yield return new WaitForSeconds(3.5f);
		// The mesh helper is hidden and the rolling boulder enabled in the same step, so one
		// replaces the other.
		Script.enableHelper("boulder_mesh_helper", false);
		Script.enableHelper("rolling_boulder", true);
	}
}
