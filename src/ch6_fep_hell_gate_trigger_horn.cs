/*
 * Summons a single horned demon the first time the player enters. Saving is disabled, and three
 * nav-mesh obstacles with named barrier FX are raised. The demon is spawned paired with
 * ch6_fep_hellgate_horn_enemy, whose OnDeath re-enables saving and removes all three barriers. The
 * gate fades out about 3.5 seconds after entry.
 */
using System.Collections;
using UnityEngine;

public class ch6_fep_hell_gate_trigger_horn : Trigger
{
	private bool m_entered;

	public ch6_fep_hell_gate_trigger_horn()
	{
	}

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			Game.DoCoroutine(HellgateSummon());
		}
	}

	public IEnumerator HellgateSummon()
	{
		// Passes 4 where the other gate triggers pass 7 in this camera transition.
		Script.camera.cameraTransition("hellgate_horn_cam_helper", 1f, 4f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(1.5f);

		ScriptShadows.disable_save();
		Script.actor.enableActor(true, "ch6_fep_hell_gate_horn");
		Script.actor.fadeIn("ch6_fep_hell_gate_horn", 0.5f);
		FX fx = Script.fx.spawnFXOnActor("fx_hellgate_spawn_short", "ch6_fep_hell_gate_horn", false);
		Script.actor.setTrigger("ch6_fep_hell_gate_horn", "activate");


		// These three obstacle and FX names must match the ones ch6_fep_hellgate_horn_enemy clears
		// on death.
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_01", true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_02", true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_03", true);
		Script.fx.spawnFX("fx_magic_barrier_long_spawner", "hellgate_horn_obstacle_01", "fx_hellgate_horn_barrier_01", false);
		Script.fx.spawnFX("fx_magic_barrier_long_spawner", "hellgate_horn_obstacle_02", "fx_hellgate_horn_barrier_02", false);
		Script.fx.spawnFX("fx_magic_barrier_long_spawner", "hellgate_horn_obstacle_03", "fx_hellgate_horn_barrier_03", false);

		yield return new WaitForSeconds(0.5f);

		
		
		AIController ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_horn_enemy>("horned_demon_spawner", "hellgate_horned_demon", "hellgate_horn_enemy_helper") as AIController;
		// The chase distance and follow radius are both 40, wider than the 30 and 35 radius given
		// to gate 03's enemies.
		ai.chaseDistance = 40f;
		ai.chaseFollowRadius = 40f;
		Script.actor.fadeIn("hellgate_horned_demon", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_big", "hellgate_horn_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		// Occlusion is ignored for this one enemy, a step the other gates do not take.
		Script.actor.setIgnoreOcclusion(ai, true);


		yield return new WaitForSeconds(1f);
		// After a 1 second hold, the gate fades over 1 second and is disabled; the demon remains.
		Script.actor.fadeOut("ch6_fep_hell_gate_horn", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(false, "ch6_fep_hell_gate_horn");
	}
}
