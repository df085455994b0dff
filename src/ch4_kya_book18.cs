/*
 * Interacting adds item book_18, then disables the actor named ch4_kya_book18; hits and death do
 * nothing.
 */
using UnityEngine;

public class ch4_kya_book18 : ObjectScript
{
	public override void OnDeath()
	{
	}
	
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.add_item("book_18");
		ScriptShadows.disable_actor("ch4_kya_book18");
	}
}
