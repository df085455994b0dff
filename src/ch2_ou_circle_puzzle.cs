/*
 * Checks the rotating rune circles after each turn and, once solved, opens the shrine travel point
 * with a camera shot and autosave. A circle passes unless it has a special rune in a forbidden
 * slot: slot 0 on the UP circle, slots 1 or 2 on the LEFT circle, or slots 1 or 3 on the RIGHT
 * circle. Other positions and non-special runes are never checked. The m_completed flag keeps the
 * reward from running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch2_ou_circle_puzzle : rotating_circle_puzzle {

	protected override IEnumerator CheckPuzzleCompleted(){
		// Waits out the rotation before reading rune positions, so the check sees where the runes
		// finished.
		yield return new WaitForSeconds( rotationTime );

		bool allAtRightPlace = true;
		for( int i = 0; i < all.Length; i++ ) {
			switch( all[ i ].position ) {
			case MainCirclePosition.UP:
				for( int r = 0; r < all[ i ].circleRunes.Count; r++ ) {
					if( all[ i ].circleRunes[ r ].special && all[ i ].circleRunes[ r ].currentPosition == 0 ) {
						allAtRightPlace = false;
					}
				}
				break;
			case MainCirclePosition.LEFT:
				for( int r = 0; r < all[ i ].circleRunes.Count; r++ ) {
					if( all[ i ].circleRunes[ r ].special ) {
						if( all[ i ].circleRunes[ r ].currentPosition == 2 || all[ i ].circleRunes[ r ].currentPosition == 1 ) {
							allAtRightPlace = false;
						}
					}
				}
				break;
			case MainCirclePosition.RIGHT:
				for( int r = 0; r < all[ i ].circleRunes.Count; r++ ) {
					if( all[ i ].circleRunes[ r ].special ) {
						if( all[ i ].circleRunes[ r ].currentPosition == 3 || all[ i ].circleRunes[ r ].currentPosition == 1 ) {
							allAtRightPlace = false;
						}	
					}
				}
				break;
			}
		}
		if( allAtRightPlace && !m_completed ) {
			m_completed = true;
			Script.fx.spawnFX( "sfx_reward_stinger_spawner", "o_travelpoint_shrine_flag", false );
			Script.quest.setQuestHelperState( "ch2oucirclepuzzlecompleted", 2 );
			// Marks the linked puzzles as completed too, then locks every circle so it can no
			// longer be turned.
			for( int i = 0; i < others.Length; i++ ) {
				others[ i ].Completed = true;
			}
			Script.obj.makeInteractable( "o_travelpoint_shrine", true );
			for( int i = 0; i < all.Length; i++ ) {
				Script.obj.makeInteractable( all[ i ].ObjectCntrl, false );
			}
			StartCoroutine( EnableInteractionShrine() );
			ScriptShadows.disable_puzzle_screen( true );
		}
	}

	protected override IEnumerator InteractionCooldownOnAll() {
		// Ends at once without waiting.
		yield break;
	}

	/// <summary>
	/// Focuses the camera on the shrine, then opens the rock blocker one second later and hides the
	/// hint helper.
	/// </summary>
	private IEnumerator EnableInteractionShrine() {
		Script.camera.cameraTransition( "o_travelpoint_shrine", 1.0f, 2f, 1.0f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
		yield return new WaitForSeconds( 1.0f );
		Script.playHelperAnimation( "shrine_travelpoint_rock_blocker","open" );
		Script.enableHelper( "puzzle_hint", false );
		Script.fx.spawnFX( "sfx_wall_stone_slideout_spawner", "shrine_travelpoint_rock_blocker", false );
		ScriptShadows.autosave( false );
	}
}
