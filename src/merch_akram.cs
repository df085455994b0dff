/*
 * Interacting starts the dialogue_akram dialogue; the hit and death handlers are empty.
 */
using UnityEngine;

public class merch_akram : ActorScript
{
	public override void OnInteract()
	{	
		ScriptShadows.start_dialogue("dialogue_akram", true);
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
