/*
 * Counts this enemy's death in the kya_hellgate_02_count quest helper. The death that brings the
 * count to 8 re-enables saving, removes the three gate 02 obstacles and barrier effects, and makes
 * the upcivil travel point interactable again.
 */
using UnityEngine;

public class ch6_kya_hellgate_02_enemy : ActorScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		// This reads the counter, adds one and writes it back, and ch6_kya_legend_drop updates the
		// same counter in the same way.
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

	public override void OnInteract()
	{
	}
}
