/*
 * On the player's first entry, runs the same eight-enemy gate summon as the first hell gate, but
 * it also closes off the area until the wave is cleared. After the camera move, it disables
 * saving, makes ch4_kya_travelpoint_upcivil non-interactable, enables three navigation obstacles
 * with barrier effects and resets the kya_hellgate_02_count quest helper to 0. Seven enemies are
 * spawned with ch6_kya_hellgate_02_enemy and the elite lich with ch6_kya_legend_drop. Both of
 * those death handlers add one to the count and reopen everything when it reaches 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch6_kya_hell_gate_trigger_02 : Trigger
{
	/// <summary>
	/// The flag is set before the coroutine starts, so a second player entry can't start another
	/// summon.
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
		// Timeline from here: the gate appears at 1.5 s and the enemies at 2.0, 2.7, 3.4, 4.1,
		// 4.8, 5.5, 6.2 and 6.9 s. The gate starts fading at 7.3 s and is disabled at 8.3 s.
		Script.camera.cameraTransition("hellgate_02_cam_helper", 1.5f, 6.5f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);
		// Saving stays off until the death that brings kya_hellgate_02_count to 8 re-enables it.
		ScriptShadows.disable_save();
		// The travel point stays locked during the fight and becomes interactable again only from
		// the death handler that reaches the count of 8.
		Script.obj.makeInteractable("ch4_kya_travelpoint_upcivil", interactable: false);
		Script.actor.enableActor(enable: true, "ch6_kya_hell_gate_02");
		Script.actor.fadeIn("ch6_kya_hell_gate_02", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_long", "ch6_kya_hell_gate_02");
		Script.actor.setTrigger("ch6_kya_hell_gate_02", "activate");
		Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_01", enabled: true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_02", enabled: true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_02_obstacle_03", enabled: true);
		// The third argument names each barrier effect, so the death handlers can switch
		// fx_hellgate_02_barrier_01 to 03 off by name.
		Script.fx.spawnFX("fx_magic_barrier_spawner", "hellgate_02_obstacle_01", "fx_hellgate_02_barrier_01");
		Script.fx.spawnFX("fx_magic_barrier_spawner", "hellgate_02_obstacle_02", "fx_hellgate_02_barrier_02");
		Script.fx.spawnFX("fx_magic_barrier_spawner", "hellgate_02_obstacle_03", "fx_hellgate_02_barrier_03");
		yield return new WaitForSeconds(0.5f);
		// The count is reset to 0 before any enemy exists. Each of the eight summons below adds
		// one on death, so the count reaches 8 with the last of them.
		Script.quest.setQuestHelperState("kya_hellgate_02_count", 0);
		// Unlike spawn in the first gate, the argument order here is the spawner, then the new
		// actor's name, then the helper point. The type argument selects the death script.
		AIController ai = Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("talon_demon_spawner", "hellgate_02_spawn_01", "hellgate_02_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_02_spawn_01", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_01", "hellgate_02_enemy_01_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("talon_demon_spawner", "hellgate_02_spawn_02", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_02", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_02", "hellgate_02_enemy_02_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("talon_demon_spawner", "hellgate_02_spawn_03", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_03", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_03", "hellgate_02_enemy_03_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("talon_demon_spawner", "hellgate_02_spawn_04", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_04", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_04", "hellgate_02_enemy_04_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("servitor_lich_spawner", "hellgate_02_spawn_05", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_05", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_05", "hellgate_02_enemy_05_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("servitor_lich_spawner", "hellgate_02_spawn_06", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_06", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_06", "hellgate_02_enemy_06_helper");
		yield return new WaitForSeconds(0.5f);
		ai = (Script.actor.spawner.spawnWith<ch6_kya_hellgate_02_enemy>("servitor_lich_spawner", "hellgate_02_spawn_07", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_07", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_07", "hellgate_02_enemy_07_helper");
		yield return new WaitForSeconds(0.5f);
		// The elite lich uses ch6_kya_legend_drop instead, which drops a rune and still counts
		// toward the same total of 8.
		ai = (Script.actor.spawner.spawnWith<ch6_kya_legend_drop>("servitor_lich_elite_spawner", "hellgate_02_spawn_08", "hellgate_02_enemy_helper") as AIController);
		Script.actor.fadeIn("hellgate_02_spawn_08", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_fx", "hellgate_02_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(0.2f);
		Script.actor.moveTo("hellgate_02_spawn_08", "hellgate_02_enemy_08_helper");
		yield return new WaitForSeconds(0.2f);
		// Fading the gate out doesn't lift the barriers or the save lock, which stay until the
		// count reaches 8.
		Script.actor.fadeOut("ch6_kya_hell_gate_02", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_02");
	}
}
