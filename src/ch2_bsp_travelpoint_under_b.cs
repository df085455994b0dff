/*
 * Interacting loads ch2_underground at the second travel point flag; hits and death do nothing.
 */
using UnityEngine;

public class ch2_bsp_travelpoint_under_b : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level ("ch2_underground","ch2_un_travelpoint_bsp2_flag",true);
	}
}
