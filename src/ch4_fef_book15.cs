/*
 * Interacting adds book_15 to the inventory, then disables the actor ch4_fef_book15. Hit and death
 * handlers are empty.
 */
using UnityEngine;

public class ch4_fef_book15 : ObjectScript {
	public ch4_fef_book15()
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{


		ScriptShadows.add_item("book_15", "", null,false);
		ScriptShadows.disable_actor("ch4_fef_book15");		
	}
}
