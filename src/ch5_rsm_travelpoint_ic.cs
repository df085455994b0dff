/*
 * Interacting loads ch5_ice_caverns with the flag ch5_ic_travelpoint_rsm_flag.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_ic : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_ice_caverns", "ch5_ic_travelpoint_rsm_flag");
	}
}
