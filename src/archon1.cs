/*
 * Interacting with this actor shows its popup; hits and death do nothing.
 */
using UnityEngine;

public class archon1 : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_actor_popup("archon1", "#12774", 4);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	
	
	public override void OnDeath()
	{
	}
}
