/*
 * Two interactable books: using either one gives the player its matching book item, then disables
 * the actor that carries the book's own name.
 */
using UnityEngine;
 
public class ch2_r_book_07 : ObjectScript
{
	public ch2_r_book_07()
	{
	}

	public override void OnInteract()
	{
        ScriptShadows.add_item("book_07", string.Empty);
        ScriptShadows.disable_actor("ch2_r_book_07");
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
	}
}

public class ch2_r_book_13 : ObjectScript
{
	public ch2_r_book_13()
	{
	}

	public override void OnInteract()
	{
		// Same two steps as book_07, with the book_13 item and actor.
		ScriptShadows.add_item("book_13", string.Empty);
		ScriptShadows.disable_actor("ch2_r_book_13");
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
	}
}
