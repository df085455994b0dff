/*
 * Interaction with this gate only plays the locked bark; hits and death do nothing.
 */
using UnityEngine;

public class ch1_c_first_gate : ObjectScript  {
	
	public override void OnInteract()
	{
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
