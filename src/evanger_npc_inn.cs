/*
 * Interacting disables saving and starts dialogue dialogue_kyallisar_evangerinn2; hits and death
 * do nothing.
 */
using UnityEngine;

public class evanger_npc_inn : ActorScript
{
	public override void OnDeath()
	{
	}
	
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.disable_save();
		ScriptShadows.start_dialogue("dialogue_kyallisar_evangerinn2", true);
	}
}
