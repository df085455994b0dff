/*
 * Interacting starts the dialogue_tesset dialogue; the hit and death handlers are empty.
 */
using UnityEngine;

public class merch_tesset : ActorScript
{
	public override void OnInteract()
	{	
		ScriptShadows.start_dialogue("dialogue_tesset", true);
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
