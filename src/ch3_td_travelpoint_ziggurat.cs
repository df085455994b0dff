/*
 * Interacting loads ch3_ziggurat_of_the_sun at spawn flag ch3_zig_travelpoint_doubt_flag. Hits and
 * death do nothing.
 */
using UnityEngine;

public class ch3_td_travelpoint_ziggurat : ObjectScript {
	public ch3_td_travelpoint_ziggurat()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_doubt_flag", true);	
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
