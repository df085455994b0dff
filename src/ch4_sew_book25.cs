/*
 * Interacting adds book_25 to the inventory and disables this actor so it can't be taken again;
 * hits and death do nothing.
 */
using UnityEngine;

public class ch4_sew_book25 : ObjectScript
{
	override public void OnInteract()
	{
		ScriptShadows.add_item("book_25", string.Empty, null, false);
		ScriptShadows.disable_actor("ch4_sew_book25");
	}
	
	override public void OnHit(float damage)
	{
	}
		
	override public void OnDeath()
	{
	}
}
