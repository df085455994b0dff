/*
 * Interacting loads the ch1_burial_grounds level at the dd_travelpoint_enter point; hit and death
 * do nothing.
 */
using UnityEngine;

public class ht_travel_door_dungeon : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_burial_grounds", "dd_travelpoint_enter", true);	
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
