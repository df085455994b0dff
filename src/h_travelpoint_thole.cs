/*
 * Interacting loads the ch1_thole level with ht_travelpoint_hideout_flag; hits and death do
 * nothing.
 */
using UnityEngine;

public class h_travelpoint_thole : ObjectScript {

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_thole", "ht_travelpoint_hideout_flag", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
