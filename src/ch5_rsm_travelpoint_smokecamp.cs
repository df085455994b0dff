/*
 * A travel point object whose interact, hit and death handlers all do nothing.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_smokecamp : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
	}
}
