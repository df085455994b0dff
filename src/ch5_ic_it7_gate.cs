/*
 * The Tomb VII gate's first interaction only starts an entrance dialogue. Later interactions open
 * the gate when all three bone keys are held. Opening runs as a timed sequence: camera move, glow
 * up if there is an EmissionUpdater, both gate halves and an effect, glow back down. Finally this
 * gate is swapped for the tomb travel point and quest side5_101 is raised to at least 12.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_ic_it7_gate : ObjectScript
{
	private bool m_interacted;

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (!m_interacted)
		{
			m_interacted = true;
			Script.dialogue.startDialogue("dialogue_it7_entrance", true, true);
		}
		else if (ScriptShadows.has_item("special_bonekey1") && ScriptShadows.has_item("special_bonekey2") && ScriptShadows.has_item("special_bonekey3"))
		{
			// Reached only when all three keys are held; without them, a later interaction does
			// nothing.
			Game.DoCoroutine(OpenDoor());
		}
	}

	private IEnumerator OpenDoor()
	{
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition("rsm_it7_cam_helper", 1f, 5f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(0.5f);
		EmissionUpdater emission = gameObject.GetComponent<EmissionUpdater>();
		// Without an EmissionUpdater, both glow steps and their 1.5 s waits are skipped, which
		// shortens the sequence by 3 s.
		if (emission)
		{
			// Clearing the queue first makes the new action the only one queued.
			emission.ClearQueue();
			EmissionUpdaterAction emAction = new EmissionUpdaterAction();
			emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
			emission.AddAction(emAction);
			yield return new WaitForSeconds(1.5f);
		}
		Script.playHelperAnimation("it7_left_gate", "open");
		Script.playHelperAnimation("it7_right_gate", "open");
		Script.fx.spawnFX("fx_it7_gate_open_spawner", "rsm_it7_fx_helper", false);
		if (emission)
		{
			yield return new WaitForSeconds(1.5f);
			emission.ClearQueue();
			EmissionUpdaterAction emAction = new EmissionUpdaterAction();
			emAction.setParams(1.4f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
			emission.AddAction(emAction);
		}
		// The total time to the swap is 1 + 0.5 + 1.5 + 1.5 + 2.9 = 7.4 s with an EmissionUpdater,
		// or 1 + 0.5 + 2.9 = 4.4 s without one.
		yield return new WaitForSeconds(2.9f);
		Script.actor.enableActor(true, "ch5_ic_travelpoint_it7");
		Script.actor.enableActor(false, m_object);
		// Only raises the quest; a state already at or past 12 is kept.
		if (Script.quest.getQuestState("side5_101") < 12)
		{
			Script.quest.setQuestState("side5_101", 12);
		}
		Script.showBark(Game.player, 13208, 2f, false, false, VoiceoverManager.Priority.High, null, true);
	}
}
