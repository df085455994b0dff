/*
 * Interacting loads the ch2_kogogaak level at its travel point flag; hits and death do nothing.
 */
using UnityEngine;

public class ch2_bsp_travelpoint_kogogaak : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level ("ch2_kogogaak","ch2_ka_travelpoint_bsp_flag",true);
	}
}
