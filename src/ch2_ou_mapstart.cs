/*
 * Sets up the outlands map on load by running OnEnter, OnPostEnter and DLC in that order. OnEnter
 * resets interactables, actors, gates and music from quest and helper states. OnPostEnter advances
 * quest states and picks the location bark. DLC spawns or removes the necropolis boss depending on
 * availability. Item pickups update the parchment side quest and the DLC seal, and MapEnd resets
 * spawn flags when the map is left.
 */
using UnityEngine;

public class ch2_ou_mapstart : MapScript {
	public ObjectController[] scafolds;

	public override void Start() {
		base.Start();
		OnEnter();
		OnPostEnter();
		DLC();
	}

	public void DLC() {
		// With the DLC, the revenant lord spawns once, when the curse quest is at 5 and the init
		// flag is not yet 2. It spawns only if no lord exists or the existing one is dead. Without
		// the DLC, a living lord is removed from the scene.
		if( DLCManager.IsDLCAvailable( "dlc_necropolis" ) ) {
			if( Script.quest.getQuestState( "necrophage_curse_4_201" ) == 5 && Script.quest.getQuestHelperState( "dlc_necro_outland_init" ) != 2 ) {
				Script.quest.setQuestHelperState( "dlc_necro_outland_init", 2 );
				Actor lord = Script.actor.getActor( "dlc_necro_revenant_lord" );
				if( lord == null || ( lord && lord.isDead ) ) {
					Script.actor.spawner.spawn( "dlc_necro_revenant_spawn_point", "dlc_necro_revenant_lord_spawner", "dlc_necro_revenant_lord", 10, -1 );
				}
			}
		} else {
			Actor lord = Script.actor.getActor( "dlc_necro_revenant_lord" );
			if( lord && !lord.isDead ) {
				lord.RemoveFromScene();
			}
		}
	}

	public void OnEnter() {
		ScriptShadows.map_entering( "#2511" ); //#2511 Outlands
		Script.obj.makeInteractable( "o_travelpoint_ruins", false );
		Script.quest.setQuestHelperState( "travel_check", 2 );
		// Null slots in scafolds are skipped. The rest become neither interactable nor
		// destroyable.
		for( int i = 0; i < scafolds.Length; i++ ) {
			if( scafolds[ i ] != null ) {
				MakeObjectAttackable( scafolds[ i ], false );
			}
		}
		bool cargoFinished = ( Script.quest.getQuestState( "cargo_side2_104" ) == 7 );
		// Saleen is hidden only when the chapter is above 3 and the cargo quest has reached 7.
		// Otherwise she is shown.
		if( Script.quest.getQuestHelperState("currentchapter") > 3 && cargoFinished ) {
			Script.actor.enableActor( false, "ch2_o_saleen" );
		} else {
			Script.actor.enableActor( true, "ch2_o_saleen" );
		}
		//Shrine
		bool shrineEnabled = Script.quest.getQuestHelperState( "ch2oucirclepuzzlecompleted" ) == 2;
		// The puzzle starter and the shrine travel point are exclusive: a completed circle puzzle
		// (flag 2) swaps one for the other and hides the hint.
		Script.obj.makeInteractable( Script.obj.getObject( "puzzle_starter" ), !shrineEnabled );
		Script.obj.makeInteractable( "o_travelpoint_shrine", shrineEnabled );
		Script.enableHelper( "puzzle_hint", !shrineEnabled );
		//Sebekania
		Script.obj.getObject( "sebekan_gate" ).destroyable = false;
		Script.obj.makeAttackable( "sebekan_gate", false );
		Script.actor.enableActor( false, "sebekan_warrior_cutscene_2_1" );
		Script.actor.enableActor( false, "sebekan_warrior_cutscene_2_2" );
		Script.cutscene.playObjectAnimations( "enter_gate_animator", "open" );
		Script.cutscene.playObjectAnimations( "leave_gate_animator", "open" );
		Script.actor.setNavMeshObstacleEnabled( "ch2_out_bf_leave_obstacle", false );
		Script.actor.setNavMeshObstacleEnabled( "ch2_out_bf_enter_obstacle", false );
		Script.actor.enableActor( false, "nomad_warrior_after_bf_cs_1" );

		MusicPlayer.Play( "common" );
	}

	/// <summary>
	/// A single flag drives both interaction and destruction, so the two cannot be set apart here.
	/// </summary>
	void MakeObjectAttackable( ObjectController o, bool attackable ) {
		o.isInteractable = attackable;
		o.destroyable = attackable;
	}

	public override void OnPickItem( string name ) {
		base.OnPickItem( name );
		// These transitions match ch2_ou_parchment01: quest state 2 goes to 3, 6 and 7 both go to
		// 9, and any other state is unchanged.
		if( name == "special_parchment01" ) {
			Script.quest.setQuestHelperState( "parchment01_check", 2 );

			if( Script.quest.getQuestState( "merchants_side2_102" ) == 2 ) {
				Script.quest.setQuestState( "merchants_side2_102", 3 );
			} else if( Script.quest.getQuestState( "merchants_side2_102" ) == 6 ) {
				Script.quest.setQuestState( "merchants_side2_102", 9 );
			} else if( Script.quest.getQuestState( "merchants_side2_102" ) == 7 ) {
				Script.quest.setQuestState( "merchants_side2_102", 9 );
			}
		}
		// The seal pickup counts only while the DLC is available.
		if( DLCManager.IsDLCAvailable( "dlc_necropolis" ) ) {
			if( name == "special_dlc_necro_seal_01" ) {
				Script.quest.setQuestState( "necrophage_curse_4_201", 6);
				Script.quest.setQuestHelperState( "dlc_necro_seal_1_done", 2 );
			}
		}
	}

	public void OnPostEnter() {
		// Moves main1_5C from 2 to 10; other states are left alone.
		if( Script.quest.getQuestState( "main1_5C" ) == 2 ) {
			Script.quest.setQuestState( "main1_5C", 10 );
		}
		// The new-location bark plays once, on the first entry with the flag at 1. Every later
		// entry plays the revisit bark.
		if( Script.quest.getQuestHelperState( "new_location_outlands" ) == 1 ) {
			Script.quest.setQuestHelperState( "new_location_outlands", 2 );
			ScriptShadows.bark( PlayerController.BarkType.BARK_LOCATION_NEW );
		} else {
			ScriptShadows.bark( PlayerController.BarkType.BARK_LOCATION_AGAIN );
		}
	}

	public override void MapEnd() {
		base.MapEnd();
		// Each spawn flag from 01 to 19 that is at 2 goes back to 1 when the map ends. Any other
		// value stays as it is.
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_01" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_01", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_02" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_02", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_03" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_03", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_04" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_04", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_05" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_05", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_06" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_06", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_07" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_07", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_08" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_08", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_09" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_09", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_10" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_10", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_11" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_11", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_12" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_12", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_13" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_13", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_14" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_14", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_15" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_15", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_16" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_16", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_17" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_17", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_18" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_18", 1);
		}
		if( Script.quest.getQuestHelperState( "outlands_enemyspawn_19" ) == 2 ) {
			Script.quest.setQuestHelperState( "outlands_enemyspawn_19", 1);
		}
	}
}
