/*
 * Used for hell gate 02's elite lich. On death it drops one rune_melee_leg_02 at the actor's
 * position, then adds one to kya_hellgate_02_count, and at 8 it performs the same unlocks as
 * ch6_kya_hellgate_02_enemy.
 */
using UnityEngine;

public class ch6_kya_legend_drop : ActorScript
{
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		// The rune drops on every death of this actor, before the count update and independent of
		// it.
		Script.spawn.spawnItem("rune_melee_leg_02", 1u, m_actor.transform.position);
		Script.quest.setQuestHelperState("kya_hellgate_02_count", Script.quest.getQuestHelperState("kya_hellgate_02_count") + 1);
		if (Script.quest.getQuestHelperState("kya_hellgate_02_count") >= 8)
		{
			ScriptShadows.enable_save();
			Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_01", enabled: false);
			Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_02", enabled: false);
			Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_03", enabled: false);
			Script.fx.enableFX(enable: false, "fx_hellgate_02_barrier_01");
			Script.fx.enableFX(enable: false, "fx_hellgate_02_barrier_02");
			Script.fx.enableFX(enable: false, "fx_hellgate_02_barrier_03");
			Script.obj.makeInteractable("ch4_kya_travelpoint_upcivil", interactable: true);
		}
	}
}
