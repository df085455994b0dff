/*
 * Loads the burial grounds at the crypts travel point; hits and death do nothing.
 */
using UnityEngine;

public class lc_travelpoint_crypts : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_burial_grounds", "bg_travelpoint_crypts");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
