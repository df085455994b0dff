/*
 * Interacting loads ch5_imperial_tomb_VII at its ice-caverns travel-point flag.
 */
using UnityEngine;

public class ch5_ic_travelpoint_it7 : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch5_imperial_tomb_VII", "ch5_it7_travelpoint_ic_flag", true);
	}
}
