/*
 * Interacting loads ch1_thole at ht_travelpoint_camps_flag without changing any quest state.
 */
using UnityEngine;

public class oca_travelpoint_thole : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_thole", "ht_travelpoint_camps_flag", true);
	}
}
