/*
 * Death hook for the horned demon from the horn gate. Its death re-enables saving and removes the
 * three obstacles and barrier FX raised by ch6_fep_hell_gate_trigger_horn; hits and interaction do
 * nothing.
 */
using UnityEngine;

public class ch6_fep_hellgate_horn_enemy : ActorScript
{
	public ch6_fep_hellgate_horn_enemy()
	{
	}


	public override void OnHit(float damage)
	{
	}

	
	public override void OnDeath()
	{
		ScriptShadows.enable_save();
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_01", false);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_02", false);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_03", false);
		Script.fx.enableFX(false, "fx_hellgate_horn_barrier_01");
		Script.fx.enableFX(false, "fx_hellgate_horn_barrier_02");
		Script.fx.enableFX(false, "fx_hellgate_horn_barrier_03");
	}

	
	public override void OnInteract()
	{
	}
}
