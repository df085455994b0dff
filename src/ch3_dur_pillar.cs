/*
 * Makes a pillar that, when used or destroyed, sets off a timed boulder sequence. The boulder
 * rolls, the camera moves to the gate, and the gate is forced open by removing its nav-mesh
 * obstacle. The boulder and gate helpers are then disabled and the game autosaves. Interaction and
 * destruction both start the same BoulderGate coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

////////////////////////////////////////////////////////////////////
public class ch3_dur_pillar : ObjectScript
{
	////////////////////////////////////////////////////////////////////
	public override void OnHit(float damage)
	{
		
	}

	////////////////////////////////////////////////////////////////////
	public override void OnDeath()
	{
		// Destroying the pillar runs the same sequence as interacting with it.
		Game.DoCoroutine( BoulderGate() );
	}

	////////////////////////////////////////////////////////////////////
	public override void OnInteract() 
	{
		// Interaction is switched off first, so the pillar can only be used once to start the
		// sequence.
		m_object.isInteractable = false;
		Game.DoCoroutine( BoulderGate() );
	}

	////////////////////////////////////////////////////////////////////
	public IEnumerator BoulderGate()
	{
		Script.camera.cameraTransition("ch3_dur_boulder_camera_helper", 1, 3, 1, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );

		// The two waits add up to 0.8 seconds, letting the camera settle before the boulder rolls.
		yield return new WaitForSeconds( 0.5f );

		yield return new WaitForSeconds(0.3f);
		Script.actor.setHelperAnimatorTrigger("ch3_dur_boulder_right", "roll");

		yield return new WaitForSeconds(0.7f);
		Script.fx.spawnFX( "fx_boulder_roll_spawner", "ch3_dur_boulder_right", true );

		yield return new WaitForSeconds(0.3f);
		// The fall effect plays at a separate fall point 0.3 seconds after the roll effect.
		Script.fx.spawnFX( "fx_boulder_fall_spawner", "ch3_boulder_fall_point_02", true );

		yield return new WaitForSeconds(0.5f);

		Script.camera.cameraTransition( "ch3_cs_03_helper", 2.5f, 4f, 1f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );

		yield return new WaitForSeconds( 2.2f );

		// The gate opens about 4.5 seconds after the sequence starts, once the camera has reached
		// the gate.
		Script.actor.setNavMeshObstacleEnabled( "ch3_dur_gate_obstacle", false );
		Script.fx.spawnFX( "fx_gate_force_open_spawner", "ch3_dur_gate_obstacle", true );

		yield return new WaitForSeconds(4f);

		// Boulder and gate helpers are disabled four seconds after the gate opens.
		Script.enableHelper( "ch3_dur_boulder_right", false );
		Script.enableHelper( "ch3_dur_gate_r", false );
		Script.enableHelper( "ch3_dur_gate_l", false );

		yield return new WaitForSeconds( 1.5f );

		// The autosave runs last, after the gate is open and the helpers are hidden.
		ScriptShadows.autosave( false );
	}
}
