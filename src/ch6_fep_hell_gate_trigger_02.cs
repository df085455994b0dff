/*
 * Plays the gate 02 version of the one-time ambush. After a camera cut to hellgate_02_cam_helper,
 * the gate actor is enabled and activated, and eight enemies come out of it in turn. All spawns
 * share hellgate_02_enemy_helper as their starting point and are then moved to numbered helpers.
 * Enemy types, order and waits follow the gate 01 trigger exactly, so only the hellgate_02 names
 * differ.
 */
using System.Collections;
using UnityEngine;

public class ch6_fep_hell_gate_trigger_02 : Trigger
{
	/// <summary>
	/// One-shot guard. Once true, further player entries into this volume are ignored for the life
	/// of the instance.
	/// </summary>
	private bool m_entered;

	public ch6_fep_hell_gate_trigger_02()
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
		Script.camera.cameraTransition("hellgate_02_cam_helper", 1f, 7f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		// The 1.5 wait holds the gate back until the camera has begun its move.
		yield return new WaitForSeconds(1.5f);

		// Enabling comes first because the fade, FX and activate calls all look the gate up by its
		// actor name.
		Script.actor.enableActor(true, "ch6_fep_hell_gate_02");
		Script.actor.fadeIn("ch6_fep_hell_gate_02", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_long", "ch6_fep_hell_gate_02", false);
		Script.actor.setTrigger("ch6_fep_hell_gate_02", "activate");
		yield return new WaitForSeconds(0.5f);


		// Each enemy gets a unique hellgate_02_spawn_NN name, which later moveTo calls use. The
		// cast is checked before SetAIType because spawn may not return an AIController.
		AIController ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "talon_demon_spawner", "hellgate_02_spawn_01") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_01", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		// The enemy leaves the shared spawn helper for its own numbered helper after 0.2 seconds,
		// so later spawns do not all stand on one point.
		Script.actor.moveTo("hellgate_02_spawn_01", "hellgate_02_enemy_01_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "talon_demon_spawner", "hellgate_02_spawn_02") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_02", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_02", "hellgate_02_enemy_02_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "talon_demon_spawner", "hellgate_02_spawn_03") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_03", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_03", "hellgate_02_enemy_03_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "talon_demon_spawner", "hellgate_02_spawn_04") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_04", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_04", "hellgate_02_enemy_04_helper", null);
		yield return new WaitForSeconds(0.5f);


		// The fifth to seventh enemies come from servitor_lich_spawner instead of the talon demon
		// spawner.
		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "servitor_lich_spawner", "hellgate_02_spawn_05") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_05", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_05", "hellgate_02_enemy_05_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "servitor_lich_spawner", "hellgate_02_spawn_06") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_06", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_06", "hellgate_02_enemy_06_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "servitor_lich_spawner", "hellgate_02_spawn_07") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_07", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_07", "hellgate_02_enemy_07_helper", null);
		// This 0.8 wait is longer than the usual 0.5 and comes just before the elite spawn.
		yield return new WaitForSeconds(0.8f);


		// The eighth enemy is the elite talon demon and the last one this gate summons.
		ai = Script.actor.spawner.spawn("hellgate_02_enemy_helper", "talon_demon_elite_spawner", "hellgate_02_spawn_08") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_08", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_08", "hellgate_02_enemy_08_helper", null);
		yield return new WaitForSeconds(0.2f);


		// About 7.6 seconds after entry, the gate fades over 1 second and is then disabled,
		// leaving only the summoned enemies.
		Script.actor.fadeOut("ch6_fep_hell_gate_02", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(false, "ch6_fep_hell_gate_02");
	}
}
