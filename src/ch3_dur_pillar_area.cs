/*
 * On the player's first entry, makes the pillar usable and attackable and schedules a camera move
 * to the boulder one second later. Later entries do nothing.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_pillar_area : Trigger
{
	private bool m_entered = false;

	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		if (IsPlayerTag( col ) && !m_entered )
		{
			m_entered = true;
			// The camera move is delayed one second, while the pillar is enabled immediately.
			Script.CallWithDelay(1f, BoulderCam);
			Script.obj.makeInteractable("ch3_dur_pillar", true );
			Script.obj.makeAttackable("ch3_dur_pillar", true );
		}
	}

	////////////////////////////////////////////////////////////////////
	public static void BoulderCam()
	{
		// A static method, so it can be passed to CallWithDelay without holding this trigger.
		Script.camera.cameraTransition("ch3_dur_boulder_camera_helper", 1, 2, 1, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
	}
}
