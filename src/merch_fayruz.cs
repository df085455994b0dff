/*
 * Interacting starts the dialogue_fayruz dialogue; the hit and death handlers are empty.
 */
using UnityEngine;

public class merch_fayruz : ActorScript
{
	public override void OnInteract()
	{	
		ScriptShadows.start_dialogue("dialogue_fayruz", true);
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
