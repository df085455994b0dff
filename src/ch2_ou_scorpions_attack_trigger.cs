/*
 * Plays a scorpion ambush once when the player first walks in outside the dreamworld. The flag is
 * per instance and is set only on a real start, so an entry inside the dreamworld does not use up
 * the cutscene. The camera moves first; after 1 s a scorpion is summoned, after 2 s more it
 * attacks, and about 8 s in the player gets two barks.
 */
using UnityEngine;
using System.Collections;

public class ch2_ou_scorpions_attack_trigger : Trigger {
	private bool m_triggeredCs = false;

	public void OnTriggerEnter( Collider col ) {
		if( !IsPlayerTag( col ) ) {
			return;
		}
		if( m_triggeredCs ) {
			return;
		}
		if( !ScriptShadows.is_dreamworld() ) {
			m_triggeredCs = true;
			StartCoroutine( ScorpionsAttackCutscene() );
		}
	}

	IEnumerator ScorpionsAttackCutscene() {
		Script.camera.cameraTransition( "scorpion_cliff_cs_1_1", 1.0f, 3.0f, 1.0f, 4.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		yield return new WaitForSeconds( 1.0f );
		Script.fx.spawnFX( "fx_spawner_scorpion_appear", "scorpion_appear_place_helper", false );
		Script.actor.summon( "scorpion_cliff_cs_1_1" );
		yield return new WaitForSeconds( 2.0f );
		Script.actor.attackPlayer( "scorpion_cliff_cs_1_1" );
		yield return new WaitForSeconds( 5.0f );


		// Bark lines depend on which character meta the player has learned. Kalig is checked
		// first, then Evia; otherwise the third pair plays. Both lines of a pair are queued back
		// to back.
		if( ScriptShadows.is_learned_player( "kalig_meta" ) ) {
			Script.showBark( Game.player, 19917, 2, false, false, VoiceoverManager.Priority.High );
			Script.showBark( Game.player, 19918, 2, false, false, VoiceoverManager.Priority.High );
		} else if( ScriptShadows.is_learned_player( "evia_meta" ) ) {
			Script.showBark( Game.player, 20116, 2, false, false, VoiceoverManager.Priority.High );
			Script.showBark( Game.player, 20117, 2, false, false, VoiceoverManager.Priority.High );
		} else {
			Script.showBark( Game.player, 20218, 2, false, false, VoiceoverManager.Priority.High );
			Script.showBark( Game.player, 20219, 2, false, false, VoiceoverManager.Priority.High );
		}
	}
}
