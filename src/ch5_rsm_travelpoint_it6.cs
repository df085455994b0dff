/*
 * Interacting loads ch5_imperial_tomb_VI with the flag ch5_it6_travelpoint_rsm_flag.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_it6 : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_imperial_tomb_VI", "ch5_it6_travelpoint_rsm_flag");
	}
}
