/*
 * Interacting loads ch5_oracle with the flag ch5_oracle_travelpoint_rsm_flag.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_oracle : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_oracle", "ch5_oracle_travelpoint_rsm_flag");
	}
}
