/*
 * Interacting while the cenotaph_outlands2 flag is 1 moves it to 2 and activates the attached
 * cenotaph. Otherwise it sets cenotaph_check to 15 and opens the cenotaph map.
 */
using UnityEngine;

public class ch2_o_cenotaph2 : ObjectScript {

	public override void OnInteract() {
		if( Script.quest.getQuestHelperState( "cenotaph_outlands2" ) == 1 ) {
			Script.quest.setQuestHelperState( "cenotaph_outlands2",2 );
			GetComponent<cenotaph>().ActivateCenotaph( true );
		} else {
			Script.quest.setQuestHelperState( "cenotaph_check", 15 );
			Script.showCenotaphMap();
		}
	}
	
	public override void OnHit( float damage ) {
		
	}
	
	public override void OnDeath () {
		
	}
}
