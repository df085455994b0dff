/*
 * Interacting loads ch1_merchant_guild at the tg_travelpoint_flag_main point; hit and death
 * handlers are empty.
 */
using UnityEngine;

public class ht_travelpoint_mainentrance : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_merchant_guild", "tg_travelpoint_flag_main", true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
