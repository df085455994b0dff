/*
 * Interacting hides the book actor and grants the book_12 item; hits and death do nothing.
 */
using UnityEngine;

public class ch2_o_book_12 : ObjectScript {

	public override void OnInteract() {
		ScriptShadows.disable_actor( "ch2_o_book_12" );
		ScriptShadows.add_item( "book_12", "" );
	}
	
	public override void OnHit( float damage ) {

	}

	public override void OnDeath () {

	}
}
