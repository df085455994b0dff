/*
 * Interacting adds item "book_29" and disables the book actor in the scene.
 */
using UnityEngine;

public class ch5_ic_book29 : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.add_item("book_29", string.Empty, null, false);
		ScriptShadows.disable_actor("ch5_ic_book29");
	}
}
