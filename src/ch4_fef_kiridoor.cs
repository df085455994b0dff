/*
 * Interacting only plays the locked bark. Hits and death are ignored.
 */
using UnityEngine;

public class ch4_fef_kiridoor : ObjectScript {
	public ch4_fef_kiridoor()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);		
	}
}
