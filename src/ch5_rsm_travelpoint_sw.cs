/*
 * Interacting loads ch5_wastes with the flag ch5_sw_travelpoint_rsm_flag.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_sw : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_rsm_flag");
	}
}
