/*
 * On the player's first entry, starts a coroutine that moves the camera to the gate, brings the
 * gate actor in, summons eight enemies one after another and then fades the gate out. Each summon
 * spawns an enemy at a shared helper point and fades it in. It plays a summon effect and sets
 * Following AI when the spawn returned an AIController, then moves the enemy to its own numbered
 * helper. The summons are four talon demons, three servitor liches and one elite talon demon.
 * Unlike the other two gates, this one leaves saving, barriers and navigation obstacles untouched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch6_kya_hell_gate_trigger_01 : Trigger
{
	/// <summary>
	/// This is set on the first player entry, so each trigger instance runs the summon only once.
	/// </summary>
	private bool m_entered;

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
		// Timeline from here: the gate appears at 1.5 s and the first enemy at 2.0 s, then 2.7,
		// 3.4, 4.1, 4.8, 5.5 and 6.2 s. The elite follows at 7.2 s, the gate starts fading at 7.6
		// s and is disabled at 8.6 s.
		Script.camera.cameraTransition("hellgate_01_cam_helper", 1.5f, 6.5f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);
		// The map script disables this gate when the level starts, so it is switched on here
		// before the fade, the effect and the activate trigger are applied to it.
		Script.actor.enableActor(enable: true, "ch6_kya_hell_gate_01");
		Script.actor.fadeIn("ch6_kya_hell_gate_01", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_long", "ch6_kya_hell_gate_01");
		Script.actor.setTrigger("ch6_kya_hell_gate_01", "activate");
		yield return new WaitForSeconds(0.5f);
		// The third argument becomes the new actor's name, and the fadeIn and moveTo calls below
		// use that name. The result is cast with "as", so ai is null when the spawn isn't an
		// AIController, and then the AI type is left unchanged.
		AIController ai = Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_01") as AIController;
		Script.actor.fadeIn("hellgate_01_spawn_01", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_01", "hellgate_01_enemy_01_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_02") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_02", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_02", "hellgate_01_enemy_02_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_03") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_03", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_03", "hellgate_01_enemy_03_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_spawner", "hellgate_01_spawn_04") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_04", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_04", "hellgate_01_enemy_04_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_05") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_05", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_05", "hellgate_01_enemy_05_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_06") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_06", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_06", "hellgate_01_enemy_06_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "servitor_lich_spawner", "hellgate_01_spawn_07") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_07", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_07", "hellgate_01_enemy_07_helper");
		// The pause before the elite is 0.8 s instead of 0.5 s, so it arrives 1.0 s after the
		// seventh enemy rather than 0.7 s.
		yield return new WaitForSeconds(0.8f);
		ai = (Script.actor.spawner.spawn("hellgate_01_enemy_helper", "talon_demon_elite_spawner", "hellgate_01_spawn_08") as AIController);
		Script.actor.fadeIn("hellgate_01_spawn_08", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_01_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_01_spawn_08", "hellgate_01_enemy_08_helper");
		yield return new WaitForSeconds(0.2f);
		// The gate fades over one second and is disabled when the matching one-second wait ends,
		// while the summoned enemies remain.
		Script.actor.fadeOut("ch6_kya_hell_gate_01", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_01");
	}
}
