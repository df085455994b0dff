using UnityEngine;
//foot typename="dlc_necro_book_01" guid="ab926bfc-a4b9-479c-918d-8adbc1548859"
public class dlc_necro_book_01 : ObjectScript
{
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
        // The book is disabled right after it is taken, so it cannot be picked up twice.
        ScriptShadows.add_item("book_dlc_necro_01");
        ScriptShadows.disable_actor("dlc_necro_book_01");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
	//foot region="Object Script end"
	//foot region="Foot end"
}
