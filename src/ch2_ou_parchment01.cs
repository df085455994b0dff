/*
 * Interacting while parchment01_check is 1 gives the parchment, hides the object, sets the flag to
 * 2 so it cannot repeat, and advances the merchants quest the same way as the outlands map's
 * pickup handler.
 */
using UnityEngine;

public class ch2_ou_parchment01 : ObjectScript {

	public override void OnInteract() {
		if( Script.quest.getQuestHelperState( "parchment01_check" ) == 1 ) {
			ScriptShadows.add_item( "special_parchment01", "" );
			Script.actor.enableObjects( false, "ch2_ou_parchment01" );
			Script.quest.setQuestHelperState( "parchment01_check", 2 );
			
			if( Script.quest.getQuestState( "merchants_side2_102" ) == 2 ) {
				Script.quest.setQuestState( "merchants_side2_102", 3 );
			} else if( Script.quest.getQuestState( "merchants_side2_102" ) == 6 ) {
				Script.quest.setQuestState( "merchants_side2_102", 9 );
			} else if( Script.quest.getQuestState( "merchants_side2_102" ) == 7 ) {
				Script.quest.setQuestState( "merchants_side2_102", 9 );
			}
		}
	}
	
	public override void OnHit( float damage ) {

	}

	public override void OnDeath () {

	}
}
