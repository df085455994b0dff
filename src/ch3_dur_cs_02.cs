/*
 * Plays a one-time scripted scene on the player's first entry, forcing the live world first. The
 * scene opens a gate and sends allied warriors against two damage-immune wolves. A shaman then
 * pushes a boulder onto the wolves, after which the camera returns and the gate closes again. The
 * nav-mesh obstacle at the gate is off while the gate is open and back on once it closes. At the
 * end, controls return and the cutscene actors and boulder helper are disabled.
 */
using UnityEngine;
using System.Collections;

////////////////////////////////////////////////////////////////////
public class ch3_dur_cs_02 : Trigger
{
	/// <summary>
	/// Set on the first player entry so the cutscene starts only once.
	/// </summary>
	private bool m_entered = false;
	/// <summary>
	/// Assigned nowhere in this class.
	/// </summary>
	private bool m_meteorCast = false;

	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		// Other colliders and repeat entries by the player are ignored.
		if (IsPlayerTag( col ) && !m_entered )
		{
			m_entered = true;

			// Switch to liveworld
			if ( Game.isDreamworld )
			{
				// The scene is staged in the live world, so a dreamworld player is switched first.
				ScriptShadows.switch_to_live_real();
			}

			Game.DoCoroutine( Cutscene() );
		}
	}

	////////////////////////////////////////////////////////////////////
	private IEnumerator Cutscene()
	{
		// Controls stay off until after the gate has closed, roughly 17 seconds later.
		ScriptShadows.disable_controls();

		// Both gate halves animate open and the gate obstacle is disabled, so the warriors can
		// path through the gateway.
		Script.playHelperAnimation( "ch3_dur_gate_l", "open" );
		Script.playHelperAnimation( "ch3_dur_gate_r", "open" );
		Script.actor.setNavMeshObstacleEnabled( "ch3_dur_gate_obstacle", false );

		yield return new WaitForSeconds( 0.5f );

		// The wolves are immune so the warriors' attacks cannot kill them before the boulder does.
		Script.actor.addImunity( "wolf_cs2_01", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "wolf_cs2_02", Actor.ImmunityType.Damage );
		Script.actor.makeAlly( "taymurian_warrior_cs2_01" );
		Script.actor.makeAlly( "taymurian_warrior_cs2_02" );
		Script.actor.makeAlly( "taymurian_warrior_cs2_03" );

		Script.camera.cameraTransition( "ch3_cs_02_helper", 1.5f, 8f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		yield return new WaitForSeconds( 0.5f );

		// All three moves target the same helper point.
		Script.actor.moveTo( "taymurian_warrior_cs2_04", "ch3_cs_02_move_helper" );
		Script.actor.moveTo( "taymurian_warrior_cs2_03", "ch3_cs_02_move_helper" );
		Script.actor.moveTo( "taymurian_warrior_cs2_02", "ch3_cs_02_move_helper" );

		yield return new WaitForSeconds( 1.5f );

		Script.actor.attackTarget( "taymurian_warrior_cs2_03", "wolf_cs2_01" );
		Script.actor.attackTarget( "taymurian_warrior_cs2_02", "wolf_cs2_01" );
		Script.actor.attackTarget( "taymurian_warrior_cs2_01", "wolf_cs2_02" );
		yield return new WaitForSeconds( 1f );

		// The wolves counterattack only after the warriors have been attacking for one second.
		Script.actor.attackTarget( "wolf_cs2_02", "taymurian_warrior_cs2_03" );
		Script.actor.attackTarget( "wolf_cs2_01", "taymurian_warrior_cs2_02" );
		yield return new WaitForSeconds( 0.5f );

		Script.camera.cameraTransition( "taymurian_shaman_berserker_cs2", 1f, 8f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		// The shaman is turned toward the left boulder before casting, so the push reads as aimed
		// at it.
		Script.actor.actorLookatHelper( "taymurian_shaman_berserker_cs2", "ch3_dur_boulder_left" );
		yield return new WaitForSeconds( 1.5f );

		Script.actor.cast( "taymurian_shaman_berserker_cs2", "taymurian_shaman_boulder_push_cs" );
		yield return new WaitForSeconds( 2f );
		Script.camera.cameraTransition( "ch3_dur_boulder_left", 1f, 8f, 1.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );

		// Immunity is dropped one second before the push effect, so the kill calls below succeed.
		Script.actor.removeImunity( "wolf_cs2_01", Actor.ImmunityType.Damage );
		Script.actor.removeImunity( "wolf_cs2_02", Actor.ImmunityType.Damage );
		yield return new WaitForSeconds( 1f );

		Script.fx.spawnFX( "fx_boulder_magic_push_spawner", "ch3_dur_boulder_left", false );
		Script.camera.shake( 0.2f, 1.5f );
		yield return new WaitForSeconds( 1f );

		// The wolves are killed directly by script, in step with the boulder's activation.
		Script.actor.kill( "wolf_cs2_01" );
		Script.actor.kill( "wolf_cs2_02" );

		// The boulder's activate animation and roll effect start together, and the fall effect
		// follows 0.4 seconds later at a separate fall point.
		Script.playHelperAnimation( "ch3_dur_boulder_left", "activate" );
		Script.fx.spawnFX( "fx_boulder_roll_spawner", "ch3_dur_boulder_left", true );
		yield return new WaitForSeconds( 0.4f );
		Script.fx.spawnFX( "fx_boulder_fall_spawner", "ch3_boulder_fall_point_01", true );

		yield return new WaitForSeconds( 0.1f );
		Script.camera.cameraTransition( "ch3_cs_02_helper", 1f, 3f, 1.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		// These waits use CutsceneWait rather than Unity's WaitForSeconds.
		yield return CutsceneWait.WaitForSeconds( 1f );
		Script.camera.cameraTransition( "ch3_cs_03_helper", 2f, 3f, 1.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		yield return CutsceneWait.WaitForSeconds( 2.5f );

		Script.fx.spawnFX( "fx_gate_magic_close_spawner", "ch3_dur_gate_obstacle", true );
		Script.playHelperAnimation( "ch3_dur_gate_l", "close" );
		Script.playHelperAnimation( "ch3_dur_gate_r", "close" );
		// Re-enabling the obstacle as the gate closes blocks the gateway on the nav mesh again.
		Script.actor.setNavMeshObstacleEnabled( "ch3_dur_gate_obstacle", true );
		Script.fx.spawnFX( "fx_gate_big_close_spawner", "ch3_dur_gate_obstacle", true );

		yield return CutsceneWait.WaitForSeconds( 3f );
		// Controls return before cleanup, so the disabling below happens during play.
		ScriptShadows.enable_controls();

		//cleaning scene for preformance
		Script.enableHelper( "ch3_dur_boulder_left", false );
		// Each warrior is checked with getActor before being disabled, so absent warriors are
		// skipped.
		Script.actor.enableActor( false, "taymurian_shaman_berserker_cs2" );
		if (Script.actor.getActor("taymurian_warrior_cs2_01") != null )
			Script.actor.enableActor( false, "taymurian_warrior_cs2_01" );
		if (Script.actor.getActor("taymurian_warrior_cs2_02") != null )
			Script.actor.enableActor( false, "taymurian_warrior_cs2_02" );
		if (Script.actor.getActor("taymurian_warrior_cs2_03") != null )
			Script.actor.enableActor( false, "taymurian_warrior_cs2_03" );
	}
}
