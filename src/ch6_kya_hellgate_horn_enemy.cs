/*
 * On this enemy's death, re-enables saving and removes the two horn gate navigation obstacles and
 * barrier effects. No counter is needed, because the horn gate summons a single enemy.
 */
using UnityEngine;

public class ch6_kya_hellgate_horn_enemy : ActorScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		ScriptShadows.enable_save();
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_01", enabled: false);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_02", enabled: false);
		Script.fx.enableFX(enable: false, "fx_hellgate_horn_barrier_01");
		Script.fx.enableFX(enable: false, "fx_hellgate_horn_barrier_02");
	}

	public override void OnInteract()
	{
	}
}
