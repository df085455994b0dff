/*
 * Interacting with the second stairs lever moves the camera to the second stairs and removes their
 * obstacle at once. It also disables the lever's interaction, then one second later plays the
 * stairs animation and slide effect.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_stairs_lever_02 : ObjectScript
{
	////////////////////////////////////////////////////////////////////
	public override void OnInteract()
	{
		Script.camera.cameraTransition("ch3_dur_stairs2_camp_point", 1.5f, 3f, 1.5f, 0.2f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect );
		// The nav-mesh obstacle is cleared immediately, before the stairs animation starts one
		// second later.
		Script.actor.setNavMeshObstacleEnabled("ch3_dur_stairs_obstacle_02", false );
		// Disabling the lever's own interaction makes it a one-use switch.
		ScriptShadows.disable_interaction("ch3_dur_stairs_lever_02");
		Script.CallWithDelay( 1f, StairsCs );
	}

	////////////////////////////////////////////////////////////////////
	public override void OnHit(float damage)
	{
	}

	////////////////////////////////////////////////////////////////////
	public override void OnDeath()
	{
	}

	////////////////////////////////////////////////////////////////////
	public static void StairsCs()
	{
		// Static, so CallWithDelay can run it without the lever instance.
		Script.playHelperAnimation("ch3_dur_stairs_02", "activate");
		Script.fx.spawnFX("fx_stairs_slide_spawner", "ch3_dur_stairs_02", false);
	}

}
