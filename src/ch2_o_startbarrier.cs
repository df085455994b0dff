/*
 * Trigger that starts the oasis boss fight once, when the player enters while the fight is armed.
 * On entry it locks input, closes the bridge, raises two obstacles, enables the bridge lever and
 * disables saving. It then runs a timed cutscene that turns evanger_npc hostile and moves Valkarin
 * to its second skill set. The cutscene ends by starting ValkarinBlizzardCast, which recasts every
 * 15 seconds until main2_9 reaches 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_o_startbarrier : Trigger
{
	/// <summary>
	/// Animator on the bridge; it plays evanger_closed on entry and evanger_start during the
	/// cutscene.
	/// </summary>
	public ObjectAnimator bridge;

	/// <summary>
	/// Each pass waits 15 s, casts once if main2_9 is still below 3, and then starts itself again.
	/// The lever's RemoveObstacle sets main2_9 to 3, which ends the chain at the next check. In the
	/// dreamworld the cast comes from devourer_valkarin instead of valkarin_npc.
	/// </summary>
	private IEnumerator ValkarinBlizzardCast()
	{
		yield return new WaitForSeconds(15f);
		if (Script.quest.getQuestState("main2_9") < 3)
		{
			if (Game.isDreamworld)
			{
				Script.actor.cast("devourer_valkarin", "valkarin_oasis_arcane_blizzard", null);
			}
			else
			{
				Script.actor.cast("valkarin_npc", "valkarin_oasis_arcane_blizzard", null);
			}
			StartCoroutine(ValkarinBlizzardCast());
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("main2_9") < 4 && Script.quest.getQuestHelperState("ch2_o_bossfight_active") == 1 && Script.quest.getQuestHelperState("ch2_o_bossfight_ready") == 2)
		{
			Script.actor.setPlayerIgnoreInput(true);
			Script.actor.setStartPosition("evanger_npc", "ch2_oa_evangerbox_startpos_bf");
			bridge.PlayAnimation("evanger_closed", true);
			// Moving ch2_o_bossfight_active from 1 to 2 fails the entry check on later entries, so
			// the fight starts only once.
			Script.quest.setQuestHelperState("ch2_o_bossfight_active", 2);
			ScriptShadows.create_obstacle("ch2_o_magicwall_kolizia");
			ScriptShadows.create_obstacle("novy_box_kolizia");
			ScriptShadows.enable_interaction("ch2_o_bridgelever");
			ScriptShadows.disable_save();
			Script.actor.actorLookatHelper("evanger_npc", "ch2_o_bridge_kolizia");
			ScriptShadows.switch_to_main_char();
			StartCoroutine(StartBossfightCutscene());
		}
	}

	/// <summary>
	/// Player input comes back after 9 s (1 + 3 + 1 + 1.5 + 1.5 + 1). The whole sequence takes 9.5
	/// s, so the first blizzard lands about 24.5 s after entry.
	/// </summary>
	private IEnumerator StartBossfightCutscene()
	{
		Script.camera.cameraTransition("evanger_npc", 1f, 2f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		bridge.PlayAnimation("evanger_start", true);
		ScriptShadows.teleport_to("valkarin_npc", "ch2_oa_valkarin_fightbox2");
		ScriptShadows.teleport_to("devourer_valkarin", "ch2_oa_valkarin_fightbox2");
		ScriptShadows.move_to("valkarin_npc", "ch2_oa_valkarin_fightbox2");
		ScriptShadows.look_at_player("valkarin_npc");
		yield return new WaitForSeconds(3f);
		Script.camera.cameraTransition("valkarin_npc", 1f, 2f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		Script.actor.cast("valkarin_npc", "valkarin_oasis_barrier_skill_1", null);
		yield return new WaitForSeconds(1.5f);
		Script.getHelper("valkarin_magic_barier_2").gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		Script.actor.attackPlayer("evanger_npc");
		Script.actor.makeHostile("evanger_npc", true);
		yield return new WaitForSeconds(1f);
		Script.actor.setStartPosition("evanger_npc", "ch2_oa_evangerbox_startpos_bf");
		Script.actor.setPlayerIgnoreInput(false);
		Script.actor.makeHostile("devourer_evanger", true);
		Script.actor.attackPlayer("evanger_npc");
		yield return new WaitForSeconds(0.5f);
		Script.actor.attackPlayer("evanger_npc");
		AIController valkarinAi = Script.actor.getActor("valkarin_npc") as AIController;
		// valkarin_npc must be an AIController for this call; the new skill set is in place before
		// the blizzard loop starts.
		valkarinAi.ChangeSkillSet(RPGActor.SkillSet.Set2);
		StartCoroutine(ValkarinBlizzardCast());
	}
}
