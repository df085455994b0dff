/*
 * Interacting adds book_20 to the inventory, then disables the actor ch4_cmv_book20. Hit and death
 * handlers are empty.
 */
using UnityEngine;

public class ch4_cmv_book20 : ObjectScript {
	public ch4_cmv_book20()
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


		ScriptShadows.add_item("book_20", "", null,false);
		ScriptShadows.disable_actor("ch4_cmv_book20");		
	}
}
