/*
 * Sets up the oasis map on load. A lamp puzzle is randomized once per save and its solution lamps
 * are marked with hint effects. Actors, obstacles, travel points, music and the bridge lever are
 * then set from the main2_9 quest state and helper flags. Each ch2_oa_puzzle_lamp calls back into
 * IsPuzzleCorrect and DisableAllLamps through the current map script, so puzzleLamps is the state
 * they share.
 */
using UnityEngine;

public class ch2_oa_mapscript : MapScript {

	/// <summary>
	/// Lamps and hint points pair up by index, so puzzleHintFxPoints must be no longer than
	/// puzzleLamps.
	/// </summary>
	public ch2_oa_puzzle_lamp[] puzzleLamps;
	public Transform[] puzzleHintFxPoints;
	public FX puzzleHintFxPrefab;

	public override void Start() {
		base.Start();
		// Below 2, the puzzle has never been randomized. After it is set to 2, later loads only
		// respawn fire effects for lamps that are already lit.
		if( Script.quest.getQuestHelperState( "ch2_oasis_puzzle" ) < 2 ) {
			InitializePuzzle();
			Script.quest.setQuestHelperState( "ch2_oasis_puzzle", 2 );
		} else {
			for( int i = 0; i < puzzleLamps.Length; i++ ) {
				puzzleLamps[ i ].Initialize();
			}
		}
		InitializePuzzleHint();
		( Script.getHelper( "valkarin_magic_barier_2" ) ).gameObject.SetActive( false );
		// The second Valkarin barrier is hidden just before this call, and OnPostEnter shows it
		// again only when main2_9 is 3.
		OnEnter();
		OnPostEnter();
	}

	/// <summary>
	/// Locks the secret chest, then picks six random solution lamps and lights four random lamps as
	/// the starting state. The first three solution indices are passed to the second draw. Example:
	/// with solution {1,4,6,8,2,9} and lit {3,8,0,5}, lamp 8 is already right, 1, 4, 6, 2 and 9
	/// must be lit, and 3, 0 and 5 must be put out.
	/// </summary>
	public void InitializePuzzle() {
		Script.obj.makeInteractable( "oa_secret_chest", false );
		int[] lampsIndeces = Utils.TakeRandomInts( 6, 0, puzzleLamps.Length );
		int[] alwaysLitLampIndeces = { lampsIndeces[ 0 ], lampsIndeces[ 1 ], lampsIndeces[ 2 ] };
		// Clears every lamp first, so only the six drawn indices end up as solution lamps.
		for( int i = 0; i < puzzleLamps.Length; i++ ) {
			puzzleLamps[ i ].solutionLamp = false;
		}
		for( int i = 0; i < lampsIndeces.Length; i++ ) {
			puzzleLamps[ lampsIndeces[ i ] ].solutionLamp = true;
		}
		int[] indecesForRandomLamp = Utils.TakeRandomInts( 4, 0, puzzleLamps.Length, alwaysLitLampIndeces );
		for( int i = 0; i < indecesForRandomLamp.Length; i++ ) {
			puzzleLamps[ indecesForRandomLamp[ i ] ].ToggleLit();
		}
	}

	public void InitializePuzzleHint() {
		for( int i = 0; i < puzzleHintFxPoints.Length; i++ ) {
			if( puzzleLamps[ i ].solutionLamp ) {
				FX.Spawn( puzzleHintFxPrefab, puzzleHintFxPoints[ i ], true, true );
			}
		}
	}

	/// <summary>
	/// True only when every lamp's lit state matches its solutionLamp flag. An empty array also
	/// gives true.
	/// </summary>
	public bool IsPuzzleCorrect() {
		bool res = true;
		for( int i = 0; i < puzzleLamps.Length; i++ ) {
			res = res && puzzleLamps[ i ].IsCorrect();
		}
		return res;
	}

	public void DisableAllLamps() {
		for( int i = 0; i < puzzleLamps.Length; i++ ) {
			puzzleLamps[ i ].Disable();
		}
	}

	/// <summary>
	/// Starts with both NPCs, the first Valkarin barrier and its wall effect off; OnPostEnter may
	/// turn them back on.
	/// </summary>
	public void OnEnter() {
		ScriptShadows.map_entering( "#2519" );
		Script.quest.setQuestHelperState( "travel_check", 3 );
		ScriptShadows.disable_actor( "evanger_npc" );
		ScriptShadows.disable_actor( "valkarin_npc" );
		Script.enableHelper( "valkarin_first_barrier", false );
		Script.fx.enableFX( false, "valkarin_barrier_wall_1" );
		Script.enableHelper( "valkarin_first_barrier", false );
	}

	/// <summary>
	/// Chooses the setup by main2_9. At 1 the outlands exit opens and the fight actors are removed.
	/// At 2 or 3 the fight is staged. At 4 both exits open and every fight obstacle is cleared.
	/// Other values keep OnEnter's setup, and the bridge and lever checks still run.
	/// </summary>
	public void OnPostEnter() {
		AIController aictrl = Script.actor.getActor( "valkarin_npc" ) as AIController;
		aictrl.ChangeSkillSet( RPGActor.SkillSet.Set1 );
		if( Script.quest.getQuestState( "main2_9" ) == 1 ) {
			ScriptShadows.disable_interaction( "ch2_o_travelpoint_bsp" );
			ScriptShadows.enable_interaction( "ch2_o_travelpoint_outlands" );
			ScriptShadows.remove_obstacle( "ch2_o_magicwall_kolizia" );
			ScriptShadows.remove_obstacle( "novy_box_kolizia" );
			ScriptShadows.remove_obstacle( "ch2_o_magicwallvalkarin_kolizia" );
			MusicPlayer.Play( "common" );
			ScriptShadows.disable_actor( "evanger_npc" );
			ScriptShadows.disable_actor( "devourer_evanger" );
			ScriptShadows.disable_actor( "valkarin_npc" );
			ScriptShadows.disable_actor( "devourer_valkarin" );
		} else if( Script.quest.getQuestState( "main2_9" ) == 2 || Script.quest.getQuestState( "main2_9" ) == 3 ) {
			ScriptShadows.enable_interaction( "ch2_o_travelpoint_bsp" );
			ScriptShadows.disable_interaction( "ch2_o_travelpoint_outlands" );
			ScriptShadows.enable_actor( "evanger_npc" );
			ScriptShadows.enable_actor( "devourer_evanger" );
			ScriptShadows.enable_actor( "valkarin_npc" );
			ScriptShadows.enable_actor( "devourer_valkarin" );
			ch2_oa_crack_controller barierctrl = Script.getHelper( "valkarin_first_barrier" ).GetComponent<ch2_oa_crack_controller>();
			barierctrl.EnableCrack( true );
			MusicPlayer.Play( "escape" );
			ScriptShadows.create_obstacle( "ch2_o_magicwallvalkarin_kolizia" );
			Script.enableHelper( "valkarin_first_barrier", true );
			// The magic wall and box obstacles block only while ch2_o_bossfight_active is 2.
			if( Script.quest.getQuestHelperState( "ch2_o_bossfight_active" ) == 2 ) {
				ScriptShadows.create_obstacle( "ch2_o_magicwall_kolizia" );
				ScriptShadows.create_obstacle( "novy_box_kolizia" );
			} else {
				ScriptShadows.remove_obstacle( "ch2_o_magicwall_kolizia" );
				ScriptShadows.remove_obstacle( "novy_box_kolizia" );
			}
			// At 3 the fight is already under way, so both NPCs are moved into their fight boxes
			// and Evanger attacks at once.
			if( Script.quest.getQuestState( "main2_9" ) == 3 ) {
				ScriptShadows.teleport_to( "valkarin_npc", "ch2_oa_valkarin_fightbox2" );
				ScriptShadows.teleport_to( "evanger_npc", "ch2_oa_evangerbox_startpos_bf" );
				Script.actor.setStartPosition( "evanger_npc", "ch2_oa_evangerbox_startpos_bf" );
				( Script.getHelper( "valkarin_magic_barier_2" ) ).gameObject.SetActive( true );
				Script.actor.attackPlayer( "evanger_npc" );
			}
		} else if( Script.quest.getQuestState( "main2_9" ) == 4 ) { //Enter po boji - opustit oasis
			ScriptShadows.enable_interaction( "ch2_o_travelpoint_outlands" );
			ScriptShadows.enable_interaction( "ch2_o_travelpoint_bsp" );
			ScriptShadows.disable_actor( "evanger_npc" );
			ScriptShadows.disable_actor( "devourer_evanger" );
			ScriptShadows.disable_actor( "valkarin_npc" );
			ScriptShadows.disable_actor( "devourer_valkarin" );
			Script.enableHelper( "valkarin_first_barrier", false );
			MusicPlayer.Play( "common" );
			ScriptShadows.remove_obstacle( "ch2_o_magicwallvalkarin_kolizia" );
			ScriptShadows.remove_obstacle( "ch2_o_bridge_kolizia" );
			ScriptShadows.remove_obstacle( "ch2_o_magicwall_kolizia" );
			ScriptShadows.remove_obstacle( "novy_box_kolizia" );
		}
		// The bridge stays blocked until the lever counter reaches 6.
		if( Script.quest.getQuestHelperState( "ch2_o_lever_counter" ) < 6 ) {
			ScriptShadows.create_obstacle( "ch2_o_bridge_kolizia" );
		} else {
			ScriptShadows.remove_obstacle( "ch2_o_bridge_kolizia" );
		}
		if( Script.quest.getQuestHelperState( "ch2_o_bossfight_active" ) == 2 ) {
			if( Script.quest.getQuestHelperState( "ch2_o_leveractive" ) == 1 ) {
				ScriptShadows.enable_interaction( "ch2_o_bridgelever" );
			} else {
				ScriptShadows.disable_interaction( "ch2_o_bridgelever" );
			}
		} else {
			ScriptShadows.disable_interaction( "ch2_o_bridgelever" );
		}
	}

	/// <summary>
	/// After this, the next entry disables the bridge lever. If main2_9 is 2 or 3, it also removes
	/// the magic wall and box obstacles.
	/// </summary>
	public static void OnLeave() {
		Script.quest.setQuestHelperState( "ch2_o_bossfight_active", 1 );
	}

	public static void Kolizia() {
		ScriptShadows.remove_obstacle( "novy_box_kolizia" );
	}
}
