/*
 * Locks the player into a fight at gate 03 on first entry. After the camera move, it disables
 * saving, raises two nav-mesh obstacles with named barrier FX, shows the gate and summons five
 * servitor liches. Each lich is spawned paired with ch6_fep_hellgate_03_enemy, whose OnDeath
 * counts kills and lifts the barriers and the save lock at the fifth. The gate fades out once the
 * last lich is sent to its spot.
 */
using System.Collections;
using UnityEngine;

public class ch6_fep_hell_gate_trigger_03 : Trigger
{
	/// <summary>
	/// Keeps the lock-in and the five spawns to one run per trigger instance.
	/// </summary>
	private bool m_entered;

	public ch6_fep_hell_gate_trigger_03()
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
		Script.camera.cameraTransition("hellgate_03_cam_helper", 1f, 7f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(1.5f);

		// Saving stays off until the fifth ch6_fep_hellgate_03_enemy death calls enable_save.
		ScriptShadows.disable_save();
		Script.actor.setNavMeshObstacleEnabled("hellgate_03_obstacle_01", true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_03_obstacle_02", true);
		// The barrier FX are given the names fx_hellgate_03_barrier_01 and _02 so that
		// ch6_fep_hellgate_03_enemy can disable them by name.
		Script.fx.spawnFX("fx_magic_barrier_long_spawner", "hellgate_03_obstacle_01", "fx_hellgate_03_barrier_01", false);
		Script.fx.spawnFX("fx_magic_barrier_long_spawner", "hellgate_03_obstacle_02", "fx_hellgate_03_barrier_02", false);

		Script.actor.enableActor(true, "ch6_fep_hell_gate_03");
		Script.actor.fadeIn("ch6_fep_hell_gate_03", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_fx", "ch6_fep_hell_gate_03", false);
		Script.actor.setTrigger("ch6_fep_hell_gate_03", "activate");
		yield return new WaitForSeconds(0.5f);


		// Unlike spawn at the other gates, spawnWith takes the spawner, the actor name and then
		// the helper. Its type argument pairs each enemy with ch6_fep_hellgate_03_enemy, the
		// script that counts deaths.
		AIController ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_03_enemy>("servitor_lich_spawner", "hellgate_03_spawn_01", "hellgate_03_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_03_spawn_01", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_03_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_03_spawn_01", "hellgate_03_enemy_01_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_03_enemy>("servitor_lich_spawner", "hellgate_03_spawn_02", "hellgate_03_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_03_spawn_02", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_03_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_03_spawn_02", "hellgate_03_enemy_02_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_03_enemy>("servitor_lich_spawner", "hellgate_03_spawn_03", "hellgate_03_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_03_spawn_03", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_03_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_03_spawn_03", "hellgate_03_enemy_03_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_03_enemy>("servitor_lich_spawner", "hellgate_03_spawn_04", "hellgate_03_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_03_spawn_04", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_03_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_03_spawn_04", "hellgate_03_enemy_04_helper", null);
		yield return new WaitForSeconds(0.5f);


		// The fifth spawn is the elite lich. The release check tests for exactly 5 deaths, so this
		// gate must keep spawning five counted enemies for the barriers to open.
		ai = Script.actor.spawner.spawnWith<ch6_fep_hellgate_03_enemy>("servitor_lich_elite_spawner", "hellgate_03_spawn_05", "hellgate_03_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_03_spawn_05", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_03_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}

		// Chase radii for all five are set together after the last one exists, each with the
		// values 30 and 35.
		Script.actor.setChaseRadius("hellgate_03_spawn_01", 30f, 35f);
		Script.actor.setChaseRadius("hellgate_03_spawn_02", 30f, 35f);
		Script.actor.setChaseRadius("hellgate_03_spawn_03", 30f, 35f);
		Script.actor.setChaseRadius("hellgate_03_spawn_04", 30f, 35f);
		Script.actor.setChaseRadius("hellgate_03_spawn_05", 30f, 35f);

		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_03_spawn_05", "hellgate_03_enemy_05_helper", null);
		yield return new WaitForSeconds(0.2f);


		// The gate fades over 1 second and is disabled; the barriers stay up until the kill count
		// is reached.
		Script.actor.fadeOut("ch6_fep_hell_gate_03", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(false, "ch6_fep_hell_gate_03");
	}
}
