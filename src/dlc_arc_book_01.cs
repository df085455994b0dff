/*
 * Interacting gives item book_dlc_arc_01 and disables actor dlc_arc_book_01; hits and death do
 * nothing.
 */
using UnityEngine;

public class dlc_arc_book_01 : ObjectScript
{
	public dlc_arc_book_01()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.add_item("book_dlc_arc_01", string.Empty);
		ScriptShadows.disable_actor("dlc_arc_book_01");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
