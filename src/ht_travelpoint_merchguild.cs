/*
 * Interacting loads ch1_hostel at tg_travelpoint_flag_main, the same point name the main entrance
 * uses.
 */
using UnityEngine;

public class ht_travelpoint_merchguild : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_hostel", "tg_travelpoint_flag_main", true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
