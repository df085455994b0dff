/*
 * Interacting loads ch1_house_cellar at the hc_travelpoint_thole_flag point; hit and death
 * handlers are empty.
 */
using UnityEngine;

public class ht_travelpoint_housecellar : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_house_cellar", "hc_travelpoint_thole_flag", true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
