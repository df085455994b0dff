/*
 * Interacting gives item book_dlc_arc_02 and disables actor dlc_arc_book_02; hits and death do
 * nothing.
 */
using UnityEngine;

public class dlc_arc_book_02 : ObjectScript
{
	public dlc_arc_book_02()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.add_item("book_dlc_arc_02", string.Empty);
		ScriptShadows.disable_actor("dlc_arc_book_02");
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
