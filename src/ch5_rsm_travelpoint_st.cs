/*
 * Interacting loads ch5_sinter_tol with the flag ch5_st_travelpoint_rsm_flag.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_st : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_sinter_tol", "ch5_st_travelpoint_rsm_flag");
	}
}
