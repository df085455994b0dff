/*
 * Picking up the book adds "book_26", then disables both interaction and the actor, so it can be
 * taken only once.
 */
using UnityEngine;

public class ch4_sew_book26 : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("book_26", string.Empty, null, false);
		ScriptShadows.disable_interaction("ch4_sew_book26");
		ScriptShadows.disable_actor("ch4_sew_book26");
	}
	public override void OnHit(float damage) { }
	public override void OnDeath() { }
}
