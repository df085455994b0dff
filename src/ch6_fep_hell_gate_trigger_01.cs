/*
 * Runs a one-time hell gate ambush when the player enters the trigger. A camera move comes first,
 * then gate 01 appears, summons eight enemies one at a time, and fades away. Each enemy is spawned
 * on a shared helper point under its own actor name, switched to following AI, and walked to its
 * own helper. Fixed waits space the whole sequence to about 8.6 seconds.
 */
using System.Collections;
using UnityEngine;

public class ch6_fep_hell_gate_trigger_01 : Trigger
{
	/// <summary>
	/// Set on the first player entry and never cleared, so the ambush runs once per trigger
	/// instance even if the player walks back in.
	/// </summary>
	private bool m_entered;

	public ch6_fep_hell_gate_trigger_01()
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
		Script.camera.cameraTransition("hellgate_01_cam_helper", 1f, 7f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		// Gives the camera transition time to start before the gate shows.
		yield return new WaitForSeconds(1.5f);

		// The gate must be enabled before fadeIn, the spawn FX and the activate trigger address it
		// by name. The map script disabled it on load.
		Script.actor.enableActor(true, "ch6_fep_hell_gate_01");
		Script.actor.fadeIn("ch6_fep_hell_gate_01", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_long", "ch6_fep_hell_gate_01", false);
		Script.actor.setTrigger("ch6_fep_hell_gate_01", "activate");
		yield return new WaitForSeconds(0.5f);


		// spawn takes the helper, the spawner and then the actor name. fadeIn and moveTo find the
		// enemy by that name, so they still run when the AIController cast yields null; only
		// SetAIType is skipped.
		AIController ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_01") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_01", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		// The 0.2 pause lets the summon FX play at the shared point before the enemy walks off, so
		// the eight enemies end up at eight separate helpers.
		Script.actor.moveTo("hellgate_01_spawn_01", "hellgate_01_enemy_01_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_02") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_02", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_02", "hellgate_01_enemy_02_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_03") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_03", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_03", "hellgate_01_enemy_03_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_04") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_04", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_04", "hellgate_01_enemy_04_helper", null);
		yield return new WaitForSeconds(0.5f);


		// Spawns 5 to 7 use servitor_lich_spawner; spawns 1 to 4 were talon demons.
		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_05") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_05", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_05", "hellgate_01_enemy_05_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_06") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_06", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_06", "hellgate_01_enemy_06_helper", null);
		yield return new WaitForSeconds(0.5f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_07") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_07", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_07", "hellgate_01_enemy_07_helper", null);
		// A longer 0.8 gap comes before the eighth and last spawn, the elite talon demon.
		yield return new WaitForSeconds(0.8f);


		ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_elite_spawner", "hellgate_01_spawn_08") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_08", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper", false);
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_08", "hellgate_01_enemy_08_helper", null);
		yield return new WaitForSeconds(0.2f);


		// Worked timing: 1.5 + 0.5 + six gaps of 0.7 + 1.0 + 0.4 reaches 7.6 seconds here. The
		// gate then fades over 1 second and is disabled at about 8.6.
		Script.actor.fadeOut("ch6_fep_hell_gate_01", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(false, "ch6_fep_hell_gate_01");
	}
}
