/*
 * Plays the oasis arrival sequence as a chain of timed static calls: ScriptShadows.wait names this
 * class and the next method to run. Entering with the player sets ch2oasisenter to 2, so it fires
 * only once. Dialogue follows 1.5 s later, and StartKrenzeDialogue 3 s after that. Spawn is a
 * separate entry point that reaches Dialogue after 3.5 s, only once, while ch2oasispuppet is 1.
 */
using UnityEngine;

public class ch2_oa_startbox : Trigger {

	public void OnTriggerEnter( Collider col ) {
		if( !IsPlayerTag( col ) ) {
			return;
		}
		if( Script.quest.getQuestHelperState( "ch2oasisenter" ) == 1 ) {
			Script.actor.stopPlayer();
			ScriptShadows.disable_actor( "devourer_valkarin" );
			ScriptShadows.disable_actor( "devourer_evanger" );
			Script.actor.makeHostile( "devourer_evanger",false );
			// Controls are locked and cutscene skip is disabled only in the puppet case; Dialogue
			// turns skip back on.
			if( Script.quest.getQuestHelperState( "ch2oasispuppet" ) == 1 ) {
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			}
			Script.quest.setQuestHelperState( "ch2oasisenter", 2 );
			ScriptShadows.disable_save();
			ScriptShadows.wait( 1.5f, "ch2_oa_startbox", "Dialogue" );
		}
	}

	public static void Spawn() {
		if( Script.quest.getQuestHelperState( "ch2oasispuppet" ) == 1 ) {
			Script.quest.setQuestHelperState( "ch2oasispuppet", 2 );
			ScriptShadows.wait( 3.5f, "ch2_oa_startbox", "Dialogue" );
		}
	}

	public static void Dialogue() {
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_actor( "ch1_h_krenze_real" );
		ScriptShadows.teleport_to( "ch1_h_krenze_real", "ch2_oa_krenzebox_start" );
		Script.actor.setTrigger( "ch1_h_krenze_real", "MagicStart" );
		Script.actor.fadeIn( "ch1_h_krenze_real", 1f );
		ScriptShadows.look_at_player( "ch1_h_krenze_real" );
		ScriptShadows.player_look_at( "ch1_h_krenze_real" );
		Script.fx.spawnFX( "fx_krenze_spawn_spawner", "ch2_oa_krenzebox_start", false );
		ScriptShadows.wait( 3f, "ch2_oa_startbox", "StartKrenzeDialogue" );
	}

	public static void StartKrenzeDialogue() {
		ScriptShadows.start_dialogue( "dialogue_krenze_start3.lua", true );
	}
}
