/*
 * Interacting starts the dialogue_rabbath dialogue; the hit and death handlers are empty.
 */
using UnityEngine;

public class merch_rabbath : ActorScript
{
	public override void OnInteract()
	{	
		ScriptShadows.start_dialogue("dialogue_rabbath", true);
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
