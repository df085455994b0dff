/*
 * Interacting while the cenotaph_outlands flag is 1 moves it to 2 and activates the attached
 * cenotaph. Any other interaction sets cenotaph_check to 4 and opens the cenotaph map.
 */
using UnityEngine;

public class ch2_o_cenotaph : ObjectScript {

	public override void OnInteract() {
		if( Script.quest.getQuestHelperState( "cenotaph_outlands" ) == 1 ) {
			Script.quest.setQuestHelperState( "cenotaph_outlands",2 );
			GetComponent<cenotaph>().ActivateCenotaph( true );
		} else {
			Script.quest.setQuestHelperState( "cenotaph_check", 4 );
			Script.showCenotaphMap();
		}
	}

	public override void OnHit( float damage ) {

	}

	public override void OnDeath () {

	}
}
