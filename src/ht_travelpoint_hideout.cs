/*
 * Interacting loads ch1_hideout at the h_travelpoint_thole_flag point; hit and death handlers are
 * empty.
 */
using UnityEngine;

public class ht_travelpoint_hideout : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_hideout", "h_travelpoint_thole_flag", true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
