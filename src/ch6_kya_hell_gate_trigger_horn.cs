/*
 * On the player's first entry, runs a coroutine that opens a short gate, enables two navigation
 * obstacles with barrier effects, disables saving and summons one horned demon spawned with
 * ch6_kya_hellgate_horn_enemy. One second after the summon, the demon switches to skill set Set2
 * and the gate fades out. The barriers and the save lock stay until that enemy's death handler
 * lifts them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch6_kya_hell_gate_trigger_horn : Trigger
{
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
		Script.camera.cameraTransition("hellgate_horn_cam_helper", 1f, 4f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.disable_save();
		Script.actor.enableActor(enable: true, "ch6_kya_hell_gate_horn");
		Script.actor.fadeIn("ch6_kya_hell_gate_horn", 0.5f);
		Script.fx.spawnFXOnActor("fx_hellgate_spawn_short", "ch6_kya_hell_gate_horn");
		Script.actor.setTrigger("ch6_kya_hell_gate_horn", "activate");
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_01", enabled: true);
		Script.actor.setNavMeshObstacleEnabled("hellgate_horn_obstacle_02", enabled: true);
		Script.fx.spawnFX("fx_magic_barrier_spawner", "hellgate_horn_obstacle_01", "fx_hellgate_horn_barrier_01");
		Script.fx.spawnFX("fx_magic_barrier_spawner", "hellgate_horn_obstacle_02", "fx_hellgate_horn_barrier_02");
		yield return new WaitForSeconds(0.5f);
		// Unlike the other gates, the demon is spawned with the demon name directly at the enemy
		// helper and is not moved afterwards, and it uses the big summon effect.
		AIController ai = Script.actor.spawner.spawnWith<ch6_kya_hellgate_horn_enemy>("horned_demon_spawner", "hellgate_horned_demon", "hellgate_horn_enemy_helper") as AIController;
		Script.actor.fadeIn("hellgate_horned_demon", 0.5f);
		Script.fx.spawnFX("fx_hellgate_enemy_summon_big", "hellgate_horn_enemy_helper");
		if (ai)
		{
			ai.SetAIType(AIController.AIType.Following);
		}
		yield return new WaitForSeconds(1f);
		ai.ChangeSkillSet(RPGActor.SkillSet.Set2);
		Script.actor.fadeOut("ch6_kya_hell_gate_horn", 1f);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_horn");
	}
}
