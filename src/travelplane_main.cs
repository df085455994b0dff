/*
 * Leaves the ruins by loading level "ch2_outlands" at the "o_travelpoint_ruins_flag" point
 * whenever the object is interacted with.
 */
using UnityEngine;

public class travelplane_main : ObjectScript
{
	public travelplane_main()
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
        ScriptShadows.load_level("ch2_outlands", "o_travelpoint_ruins_flag", true);
	}
}
