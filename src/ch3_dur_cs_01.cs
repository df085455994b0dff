/*
 * Runs a one-time scripted skirmish when the player first enters the trigger. Entry forces the
 * live world and starts the Cutscene coroutine. Cutscene stages a fight between four warriors and
 * four berserkers, all damage-immune, then has a shaman cast at one warrior. Either the cast
 * callback or a fallback call after two seconds starts Cutscene2. Cutscene2 lifts the immunity and
 * kills or wounds actors on a fixed schedule, while Cutscene waits and then restores occlusion and
 * player controls.
 */
using UnityEngine;
using System.Collections;

////////////////////////////////////////////////////////////////////
public class ch3_dur_cs_01 : Trigger
{
	/// <summary>
	/// Set on the first player entry so the cutscene can never start twice from this trigger.
	/// </summary>
	private bool m_entered = false;
	/// <summary>
	/// Guards Cutscene2 so its body runs once, even though both the cast callback and the fallback
	/// call in Cutscene can start it.
	/// </summary>
	private bool m_meteorCast = false;

	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		// Checks the flag together with the player tag, so other colliders and later entries are
		// ignored.
		if (IsPlayerTag( col ) && !m_entered )
		{
			m_entered = true;

			// Switch to liveworld
			if ( Game.isDreamworld )
			{
				// The cutscene is staged in the live world, so a player in the dreamworld is
				// switched before it begins.
				ScriptShadows.switch_to_live_real();
			}

			// Runs through Game.DoCoroutine rather than this component, so the sequence is driven
			// by the game object.
			Game.DoCoroutine( Cutscene() );
		}
	}

	////////////////////////////////////////////////////////////////////
	private IEnumerator Cutscene()
	{
		// Controls stay off for the whole sequence and are only restored at the end of Cutscene,
		// after the 5.5 second wait.
		ScriptShadows.disable_controls();

		yield return new WaitForSeconds( 0.5f );

		// Only the warriors are made allies; the berserkers stay hostile so the attack orders
		// below set the two groups against each other.
		Script.actor.makeAlly( "taymurian_warrior_cs1_01" );
		Script.actor.makeAlly( "taymurian_warrior_cs1_02" );
		Script.actor.makeAlly( "taymurian_warrior_cs1_03" );
		Script.actor.makeAlly( "taymurian_warrior_cs1_04" );

		// Both groups are made immune to damage so the staged fight cannot kill anyone before
		// Cutscene2 decides who dies.
		Script.actor.addImunity( "taymurian_warrior_cs1_01", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_warrior_cs1_02", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_warrior_cs1_03", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_warrior_cs1_04", Actor.ImmunityType.Damage );

		Script.actor.addImunity( "taymurian_berserker_cs1_01", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_berserker_cs1_02", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_berserker_cs1_03", Actor.ImmunityType.Damage );
		Script.actor.addImunity( "taymurian_berserker_cs1_04", Actor.ImmunityType.Damage );

		// Occlusion is ignored for all eight fighters during the shot and turned back on near the
		// end of Cutscene.
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_01", true );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_02", true );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_03", true );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_04", true );

		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_01", true );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_02", true );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_03", true );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_04", true );

		// The fighters are switched on only now, after ally status, immunity and occlusion are
		// set, so they appear fully configured.
		Script.actor.enableActor( true, "taymurian_warrior_cs1_01" );
		Script.actor.enableActor( true, "taymurian_warrior_cs1_02" );
		Script.actor.enableActor( true, "taymurian_warrior_cs1_03" );
		Script.actor.enableActor( true, "taymurian_warrior_cs1_04" );

		Script.actor.enableActor( true, "taymurian_berserker_cs1_01" );
		Script.actor.enableActor( true, "taymurian_berserker_cs1_02" );
		Script.actor.enableActor( true, "taymurian_berserker_cs1_03" );
		Script.actor.enableActor( true, "taymurian_berserker_cs1_04" );

		Script.camera.cameraTransition( "ch3_cs_01_helper", 2f, 8f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );

		// Warriors attack their matching berserker with short gaps (0.3, 0.3, 0.2, 0.3 s), so the
		// charge is staggered over 1.1 seconds rather than all at once.
		Script.actor.attackTarget( "taymurian_warrior_cs1_03", "taymurian_berserker_cs1_03" );
		yield return new WaitForSeconds( 0.3f );
		Script.actor.attackTarget( "taymurian_warrior_cs1_02", "taymurian_berserker_cs1_02" );
		yield return new WaitForSeconds( 0.3f );
		Script.actor.attackTarget( "taymurian_warrior_cs1_01", "taymurian_berserker_cs1_01" );
		yield return new WaitForSeconds( 0.2f );
		Script.actor.attackTarget( "taymurian_warrior_cs1_04", "taymurian_berserker_cs1_04" );
		yield return new WaitForSeconds( 0.3f );

		// The berserkers then answer their own opponents at 0.2 second intervals, and a 0.9 second
		// pause follows before the shaman acts.
		Script.actor.attackTarget( "taymurian_berserker_cs1_01", "taymurian_warrior_cs1_01" );
		yield return new WaitForSeconds( 0.2f );
		Script.actor.attackTarget( "taymurian_berserker_cs1_02", "taymurian_warrior_cs1_02" );
		yield return new WaitForSeconds( 0.2f );
		Script.actor.attackTarget( "taymurian_berserker_cs1_03", "taymurian_warrior_cs1_03" );
		yield return new WaitForSeconds( 0.2f );
		Script.actor.attackTarget( "taymurian_berserker_cs1_04", "taymurian_warrior_cs1_04" );
		yield return new WaitForSeconds( 0.9f );

		// OnMeteorCast is passed as the cast callback, so the aftermath can begin as soon as the
		// cast completes.
		Script.actor.cast( "taymurian_shaman_berserker_cs1", "taymurian_shaman_meteor_cs", "taymurian_warrior_cs1_02", OnMeteorCast );
		yield return new WaitForSeconds( 2f );

		// Fallback start of the aftermath if the callback has not fired within two seconds. The
		// null arguments are unused. If the callback already ran, m_meteorCast turns this call
		// into a no-op.
		OnMeteorCast( null, null );

		// Cutscene2 starts at most two seconds after the cast and its waits total 2.9 seconds, so
		// every scripted death has happened before this wait ends.
		yield return new WaitForSeconds( 5.5f );

		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_01", false );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_02", false );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_03", false );
		Script.actor.setIgnoreOcclusion( "taymurian_warrior_cs1_04", false );

		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_01", false );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_02", false );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_03", false );
		Script.actor.setIgnoreOcclusion( "taymurian_berserker_cs1_04", false );

		ScriptShadows.enable_controls();
	}

	/// <summary>
	/// Cast callback and fallback entry point; it ignores its arguments and starts the aftermath
	/// coroutine.
	/// </summary>
	private void OnMeteorCast( RPGActor source, ActiveRPGSkill skill )
	{
		Game.DoCoroutine(Cutscene2());
	}

	////////////////////////////////////////////////////////////////////
	private IEnumerator Cutscene2()
	{
		// Whichever of the callback or the fallback call arrives first runs the body; the other
		// returns at once.
		if ( !m_meteorCast )
		{
			m_meteorCast = true;

			// Immunity is lifted before the kills and health changes below so that they take
			// effect.
			Script.actor.removeImunity( "taymurian_warrior_cs1_01", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_warrior_cs1_02", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_warrior_cs1_03", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_warrior_cs1_04", Actor.ImmunityType.Damage );

			Script.actor.removeImunity( "taymurian_berserker_cs1_01", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_berserker_cs1_02", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_berserker_cs1_03", Actor.ImmunityType.Damage );
			Script.actor.removeImunity( "taymurian_berserker_cs1_04", Actor.ImmunityType.Damage );

			yield return new WaitForSeconds( 1.5f );

			// Warrior 03 dies 1.5 seconds after immunity ends, and its opponent is left at 40%
			// health.
			Script.actor.kill( "taymurian_warrior_cs1_03" );

			Script.actor.setActorHealthPercentage( "taymurian_berserker_cs1_03", 0.4f );
			yield return new WaitForSeconds( 0.4f );

			// Deaths then follow at 0.4, 0.4 and 0.3 second steps, with berserker 04 set to 30%
			// health before the last two warriors fall.
			Script.actor.kill( "taymurian_berserker_cs1_02" );
			yield return new WaitForSeconds( 0.4f );

			Script.actor.kill( "taymurian_berserker_cs1_01" );

			Script.actor.kill( "taymurian_warrior_cs1_01" );
			yield return new WaitForSeconds( 0.3f );

			Script.actor.setActorHealthPercentage( "taymurian_berserker_cs1_04", 0.3f );
			yield return new WaitForSeconds( 0.3f );

			Script.actor.kill( "taymurian_warrior_cs1_02" );

			Script.actor.kill( "taymurian_warrior_cs1_04" );
		}
	}
}
