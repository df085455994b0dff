/*
 * Entering the box with the player while ch2oasisenter is 1 sets it to 2 and, 1.3 seconds later,
 * shows a bark chosen by the current player character.
 */
using UnityEngine;

public class ch2_oa_startbox_cenotaph : Trigger {
	
	public void OnTriggerEnter( Collider col ) {
		if( Script.quest.getQuestHelperState( "ch2oasisenter" ) == 1 && IsPlayerTag( col ) ) {
			Script.quest.setQuestHelperState( "ch2oasisenter", 2 );
			ScriptShadows.wait( 1.3f, "ch2_oa_startbox_cenotaph", "Bark01" );
		}
	}

	/// <summary>
	/// Each name is checked separately, so more than one popup could appear if more than one
	/// matches.
	/// </summary>
	public static void Bark01 () {
		if( ScriptShadows.is_player( "Kalig" ) ) {
			ScriptShadows.add_player_popup( "#5240", 2.0f, VoiceoverManager.Priority.High, null, true );
		}
		if( ScriptShadows.is_player( "eria" ) ) {
			ScriptShadows.add_player_popup( "#5241", 2.0f, VoiceoverManager.Priority.High, null, true );
		}
		if( ScriptShadows.is_player( "archer" ) ) {
			ScriptShadows.add_player_popup( "#5242", 2.0f, VoiceoverManager.Priority.High, null, true );
		}
	}
}
