/*
 * Interacting loads ch2_broken_spear_pass at the under-a-flag travel point.
 */
using UnityEngine;

public class ch2_un_travelpoint_bsp1 : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_under_a_flag", true);
	}
}
