/*
 * Opens the final Evanger fight. Start walks the player to evanger_player_point and calls Start00
 * after 2.5 seconds, and each step then queues the next until End. End ends the dialogue, sets
 * quest main6_2 to state 2, makes Evanger and the devourer hostile and blocks both obstacle
 * points.
 */
using UnityEngine;

public static class dialogue_evanger_finalfight_start {

	public static void Start() {
		
		Script.actor.movePlayerTo("evanger_player_point", null, true, true);
		
		Script.CallWithDelay( 2.5f, Start00 );
	}
	
	public static void Start00() {
		ScriptShadows.follow_actor("ch6_evanger");
		Script.actor.actorLookatPlayer("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100060", "#13313", "#111", Start01);
	}

	public static void Start01() {
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100043", "#13314", "#111", Start02);
	}
	
	public static void Start02() {
		ScriptShadows.follow_actor("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100060", "#13315", "#111", Start03);
	}
	
	public static void Start03() {
		// Start04 is shown only when quest helper ch4evangerfriend is 2; otherwise Start05 is
		// called directly and its line follows at once.
		if ( Script.quest.getQuestHelperState("ch4evangerfriend") == 2 ) {
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init_add_question("#100043", "#13316", "#111", Start04);
		}
		else {
			Start05();
		}
	}
	
	public static void Start04() {
		ScriptShadows.follow_actor("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100060", "#13317", "#111", Start05);
	}

	public static void Start05() {
		ScriptShadows.follow_actor("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100060", "#13318", "#111", End);
	}	
	
	public static void End() {
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState( "main6_2", 2);
		Script.actor.makeHostile( "ch6_evanger", true);
		Script.actor.makeHostile( "ch6_devourer_evanger", true);
		
		MusicPlayer.Play("bossfight_evanger");
		
		// Barrier effects are spawned at each obstacle point under fixed names, which
		// dialogue_evanger_finalfight_end uses to switch them off after the fight.
		Script.fx.spawnFX(
					"fx_evanger_barrier_spawner",
					"ch6_bf_area_entrance_obstacle",
					"fx_evanger_barrier_01",
					false
				);
				
		Script.fx.spawnFX(
					"fx_evanger_barrier_spawner",
					"ch6_bf_area_exit_obstacle",
					"fx_evanger_barrier_02",
					false
				);
		Script.actor.setNavMeshObstacleEnabled( "ch6_bf_area_entrance_obstacle", true);
		Script.actor.setNavMeshObstacleEnabled( "ch6_bf_area_exit_obstacle", true);
		Script.obj.makeInteractable("ch6_lowkya_travelpoint_fep", false);
	}
}
