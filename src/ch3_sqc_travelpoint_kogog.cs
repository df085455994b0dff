/*
 * Interacting loads ch2_kogogaak at the chamber travel point flag.
 */
using UnityEngine;

public class ch3_sqc_travelpoint_kogog : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_kogogaak", "ch2_ka_travelpoint_chamber_flag", true);
	}
}
