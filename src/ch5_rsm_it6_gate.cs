/*
 * Runs the it6 entrance gate. The first interaction starts a dialogue. Later ones open the gate
 * through the OpenDoor coroutine if the player holds both bonekey items, and play a locked bark
 * otherwise. OpenDoor is a timed sequence of camera move, emission ramp, gate animations and
 * effects, after which the travel point actor replaces this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsm_it6_gate : ObjectScript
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
		if(!m_interacted)
		{
			m_interacted = true;
			Script.dialogue.startDialogue("dialogue_it6_entrance");
		}
		else
		{
			if(ScriptShadows.has_item("special_bonekey1") && ScriptShadows.has_item("special_bonekey2"))
			{
				Game.DoCoroutine(OpenDoor());
			}
			else
			{
				ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
			}
		}
	}
	
	private IEnumerator OpenDoor()
	{
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition("rsm_it6_cam_helper", 1f, 5f, 0.5f, 0.1f);
		yield return new WaitForSeconds(0.5f);
		
		EmissionUpdater emission = this.gameObject.GetComponent<EmissionUpdater>();
		
		if(emission)
		{
			emission.ClearQueue();
			EmissionUpdaterAction emAction = new EmissionUpdaterAction();
			emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
			emission.AddAction(emAction);
			yield return new WaitForSeconds(1.5f);
		}
		
		Script.playHelperAnimation("it6_left_gate", "open");
		Script.playHelperAnimation("it6_right_gate", "open");
		Script.fx.spawnFX("fx_it6_gate_open_spawner", "rsm_it6_fx_helper");
		
		// The emission steps run only when an EmissionUpdater is on this object; without one,
		// their 1.5-second waits are skipped as well.
		if(emission)
		{
			yield return new WaitForSeconds(1.5f);
			emission.ClearQueue();
			EmissionUpdaterAction emAction = new EmissionUpdaterAction();
			emAction.setParams(1.4f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
			emission.AddAction(emAction);
		}
		
		yield return new WaitForSeconds(3f);
		Script.actor.enableActor(true, "ch5_rsm_travelpoint_it6");
		Script.actor.enableActor(false, this.m_object);
		// The quest state is only ever raised to 8, never lowered when it is already further
		// along.
		if(Script.quest.getQuestState("side5_101") < 8)
		{
			Script.quest.setQuestState("side5_101", 8);
		}
	}
}
