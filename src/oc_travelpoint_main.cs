/*
 * Interacting loads the ch2_outlands level at the o_travelpoint_canyon_flag point.
 */
using UnityEngine;

public class oc_travelpoint_main : ObjectScript 
{
	
	public override void OnDeath()
	{
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_outlands", "o_travelpoint_canyon_flag", true);
	}
}
