/*
 * Plays the Sebekan boss intro when the player enters while main2_11 is below 3. CutsceneBfStart,
 * run through Game.DoCoroutine, moves the player and camera and walks four enemies to their
 * helpers. It shuts the stockade door and its navmesh obstacle, raises two barriers, makes the
 * enemies hostile and, about 17 seconds in, sets main2_11 to 3. sebekan_boss.Possess later
 * reverses the door, the barriers and the save lock taken here.
 */
using System.Collections;
using UnityEngine;

public class ch2_und_startbox : Trigger
{
	/// <summary>
	/// Never cleared in this class, so one instance starts the cutscene at most once.
	/// </summary>
	private bool cutsceneStarted;

	public void OnTriggerEnter(Collider col)
	{
		if (!base.IsPlayerTag(col))
		{
			return;
		}
		// The state is set to 3 only at the end of the coroutine, so a flag keeps entering again
		// mid-cutscene from starting a second run.
		if (Script.quest.getQuestState("main2_11") < 3 && !this.cutsceneStarted)
		{
			this.cutsceneStarted = true;
			Game.DoCoroutine(this.CutsceneBfStart());
		}
	}

	public IEnumerator CutsceneBfStart()
	{
		Script.actor.movePlayerTo("player_bf_start_helper", null, true, true);
		Script.camera.cameraTransition("bf_cam_start_helper", 1f, 10f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		ScriptShadows.disable_save();
		// One-second gaps stagger the enemy entries: two warriors, then the mage, then the boss.
		yield return new WaitForSeconds(1f);
		Script.actor.moveTo("sebekan_warrior_bf_01", "bf_enemy_helper_01", null);
		Script.actor.moveTo("sebekan_warrior_bf_02", "bf_enemy_helper_02", null);
		Script.fx.spawnFXOnActor("fx_sebekan_arrive_spawner", "sebekan_boss", false);
		yield return new WaitForSeconds(1f);
		Script.actor.moveTo("sebekan_mage_bf", "bf_enemy_helper_03", null);
		yield return new WaitForSeconds(1f);
		Script.actor.moveTo("sebekan_boss", "bf_enemy_helper_04", null);
		yield return new WaitForSeconds(3f);
		// Reverses ch2_un_stackadedoor's opening: the door closes here, and below its obstacle is
		// re-enabled and its interaction turned off.
		Script.playHelperAnimation("doorSebekanBoss", "close");
		Script.fx.spawnFX("fx_sebekan_gate_close", "ch2_un_stockadedoor_helper", false);
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition("sebekan_boss", 1f, 5f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.actor.setNavMeshObstacleEnabled("ch2_un_stockadedoor_kolizia", true);
		Script.actor.cast("sebekan_boss", "sebekan_boss_start_skill", null);
		MusicPlayer.Play("bossfight_sebekan");
		Script.obj.makeInteractable("ch2_un_stackadedoor", false);
		yield return new WaitForSeconds(2f);
		Script.camera.cameraTransition("bf_barrier_helper_01", 1f, 5f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);
		Script.fx.spawnFX("fx_sebekan_barrier_spawner", "bf_barrier_helper_01", "fx_sebekan_barrier_01", false);
		Script.fx.spawnFX("fx_sebekan_barrier_activate_spawner", "bf_barrier_helper_01", "fx_sebekan_barrier_01", false);
		// Teleporting puts each enemy on its helper whether or not its earlier moveTo has
		// finished.
		Script.actor.actorTeleport("sebekan_warrior_bf_01", "bf_enemy_helper_01");
		Script.actor.actorTeleport("sebekan_warrior_bf_02", "bf_enemy_helper_02");
		Script.actor.actorTeleport("sebekan_mage_bf", "bf_enemy_helper_03");
		Script.actor.actorTeleport("sebekan_boss", "bf_enemy_helper_04");
		Script.actor.makeHostile("sebekan_warrior_bf_01", true);
		Script.actor.makeHostile("sebekan_warrior_bf_02", true);
		Script.actor.makeHostile("sebekan_mage_bf", true);
		Script.actor.makeHostile("sebekan_boss", true);
		yield return new WaitForSeconds(2f);
		Script.camera.cameraTransition("bf_barrier_helper_02", 1f, 3f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);
		Script.fx.spawnFX("fx_sebekan_barrier_spawner", "bf_barrier_helper_02", "fx_sebekan_barrier_02", false);
		Script.fx.spawnFX("fx_sebekan_barrier_activate_spawner", "bf_barrier_helper_02", "fx_sebekan_barrier_02", false);
		// These obstacles block pathing through the barriers until Possess disables them along
		// with the barrier effects.
		Script.actor.setNavMeshObstacleEnabled("bf_barrier_obstacle_01", true);
		Script.actor.setNavMeshObstacleEnabled("bf_barrier_obstacle_02", true);
		yield return new WaitForSeconds(3f);
		// The waits total 1+1+1+3+1+2+1.5+2+1.5+3 = 17 seconds before the state is set.
		Script.quest.setQuestState("main2_11", 3);
		yield break;
	}
}
