/*
 * Interacting with this actor shows its popup; hits and death do nothing.
 */
using UnityEngine;

public class archon5 : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_actor_popup("archon5", "#12778", 4);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	
	
	public override void OnDeath()
	{
	}
}
