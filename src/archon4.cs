/*
 * Interacting with this actor shows its popup; hits and death do nothing.
 */
using UnityEngine;

public class archon4 : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_actor_popup("archon4", "#12777", 4);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	
	
	public override void OnDeath()
	{
	}
}
