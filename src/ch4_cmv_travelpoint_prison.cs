/*
 * Interacting only plays the locked bark, so this travel point never loads a level.
 */
using UnityEngine;

public class ch4_cmv_travelpoint_prison : ObjectScript {
	public ch4_cmv_travelpoint_prison()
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
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
	}
}
