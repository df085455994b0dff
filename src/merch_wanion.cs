/*
 * Interacting starts the dialogue_wanion dialogue; the hit and death handlers are empty.
 */
using UnityEngine;

public class merch_wanion : ActorScript
{
	public override void OnInteract()
	{	
		ScriptShadows.start_dialogue("dialogue_wanion", true);
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
