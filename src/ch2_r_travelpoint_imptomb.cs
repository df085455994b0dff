/*
 * A travel point that loads the ch2_imperial_tomb_II level at its ruins travel point flag when
 * used.
 */
using UnityEngine;

public class ch2_r_travelpoint_imptomb : ObjectScript
{
	public ch2_r_travelpoint_imptomb ()
	{
	}
	public override void OnDeath()
	{
	}
	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_imperial_tomb_II", "ch2_it2_travelpoint_ruins_flag");
	}
}
