/*
 * On player entry with rift fight state 1, pulls the player out of the dream world, sets the state
 * to 2 and runs RiftFight. The coroutine locks controls, shows the boss area and summons the
 * shielded spider. It then closes the rift with barrier effects and the back obstacle. Controls
 * return, main1_2 becomes 5 with boss music, and the spider's fight starts.
 */
using UnityEngine;
using System.Collections;

public class ch1_st_rift_trigger : Trigger
{
	public virtual void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch1_st_rift_fight") == 1)
		{
			if (Game.isDreamworld)
			{
				ScriptShadows.switch_to_main_char();
			}

			// Set before the coroutine starts, so a second entry reads 2 and cannot start another
			// fight.
			Script.quest.setQuestHelperState("ch1_st_rift_fight", 2);

			Game.DoCoroutine(RiftFight());
		}
	}

	public IEnumerator RiftFight()
	{
		ScriptShadows.disable_controls();
		yield return new WaitForSeconds(1.0f);
		Script.camera.cameraTransition("bf_cam_helper", 0.5f, 5.0f, 1.0f, 0.5f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return CutsceneWait.WaitForSeconds(1.0f);
		Script.actor.summon("ch1_st_shielded_spider");
		yield return CutsceneWait.WaitForSeconds(3.0f);
		Script.camera.cameraTransition("final_rift_obstacle", 0.5f, 2.5f, 0.5f, 0.5f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return CutsceneWait.WaitForSeconds(0.5f);

		Script.fx.spawnFX("fx_rift_barrier_spawner", "final_rift_obstacle", "fx_rift_barrier",false);
		Script.fx.spawnFX("fx_rift_barrier_spawner", "final_rift_obstacle_back", "fx_rift_barrier_back", false);

		Script.actor.setNavMeshObstacleEnabled("final_rift_obstacle_back", true);

		yield return CutsceneWait.WaitForSeconds(1.7f);

		// Counting from entry, 1.0 + 1.0 + 3.0 + 0.5 + 1.7 = 7.2 seconds pass before controls
		// return, and another 1.5 before StartFight.
		ScriptShadows.enable_controls();

		Script.quest.setQuestState("main1_2", 5);

        MusicPlayer.Play("boss_rift");

        yield return CutsceneWait.WaitForSeconds(1.5f);
        // The spider summoned earlier in this coroutine is looked up by name, and its script's
        // StartFight is called.
        ch1_st_shielded_spider script = Script.actor.getActor("ch1_st_shielded_spider").GetComponent<ch1_st_shielded_spider>();
        script.StartFight();

	}
}
