/*
 * Starts the sewer demon boss fight when the player enters this trigger while the helper state
 * "ch4_sew2_demon_bossfight" is 1. OnTriggerEnter sets that state to 2 before it starts the
 * coroutine, so later entries fail the check. The coroutine then sets up the demon, the camera,
 * door b and the three laser traps over about four seconds before it gives control back.
 */
using System.Collections;
using UnityEngine;

public class ch4_sew2_demon_bossfigth_trigger : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 1)
		{
			ScriptShadows.disable_save();
			Script.quest.setQuestHelperState("ch4_sew2_demon_bossfight", 2);
			Game.DoCoroutine(startBossFightCutscene());
		}
	}

	IEnumerator startBossFightCutscene(float delay = 0.5f)
	{
		// Controls stay enabled during this delay; the coroutine disables them only after it.
		yield return new WaitForSeconds(delay);

		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		// Setting up actors
		Actor demon = Script.actor.getActor("sewers_demon");

		Script.actor.actorTeleport(demon, "demon_boss_fight_helper");

		Script.camera.cameraPin("demon_boss_fight_helper_camera", 50.0f, 0.6f, 0.0f, 0.3f);
		Script.camera.cameraSetOtherFollower(Game.player.gameObject);

		yield return new WaitForSeconds(1.5f);

		Script.actor.enableActor(true, "sewers_demon");
		Script.fx.spawnFX("sfx_demon_sewers_appearence_spawner", "demon_boss_fight_helper");
		Script.actor.fadeIn("sewers_demon", 1f);
		Script.helper.playAnimation("bossfight_door_b", "open");
		// Door b's open animation and its NavMesh obstacle are set in the same step.
		Script.actor.setNavMeshObstacleEnabled("bossfight_door_b_kolizia", true);

		yield return new WaitForSeconds(2.0f);

		Script.actor.makeHostile("sewers_demon", true);
		Script.actor.attackPlayer("sewers_demon");
		Script.helper.playAnimation("trap_laser_1", "loop");
		Script.helper.playAnimation("trap_laser_2", "loop");
		Script.helper.playAnimation("trap_laser_3", "loop");

		MusicPlayer.Play("bossfight_demon");

		// Controls and cutscene skip come back only once the demon has been told to attack.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		yield break;
	}
}
