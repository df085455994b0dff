/*
 * Holds this actor's minimum life at 1 so that damage leaves it alive, then ends the fight from
 * script once a hit brings it to that floor. Awake and Start both set the floor when it is 0, and
 * Start also hides the actor once quest main6_2 has reached state 3. The death coroutine leaves
 * the dreamworld if needed, plays common music, ends the cutscene, lifts the floor on both Evanger
 * actors and kills this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch6_evanger : ActorScript
{
	private bool m_deathStarted;

	public override void Awake()
	{
		base.Awake();
		if (m_actor.minimumLife == 0f)
		{
			m_actor.minimumLife = 1f;
		}
	}

	public override void Start()
	{
		base.Start();
		if (m_actor.minimumLife == 0f)
		{
			m_actor.minimumLife = 1f;
		}
		if (Script.quest.getQuestState("main6_2") >= 3)
		{
			m_actor.gameObject.SetActive(false);
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
		// With minimum life 1, life under 2 means the actor is at its floor. The first hit below
		// that starts the death coroutine; later hits do not.
		if (m_actor.life < 2f && !m_deathStarted)
		{
			m_deathStarted = true;
			Game.DoCoroutine(EvangerDeath());
		}
	}

	public override void OnDeath()
	{
	}

	public IEnumerator EvangerDeath()
	{
		if (Game.isDreamworld)
		{
			ScriptShadows.switch_to_live_real();
			yield return new WaitForSeconds(1f);
		}
		if (Game.isDreamworld)
		{
			ScriptShadows.switch_to_live_real();
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		MusicPlayer.Play("common");
		Script.cutscene.isCutscene = false;
		Script.actor.setActorMinimumHealthPercentage("ch6_evanger", 0f);
		Script.actor.setActorMinimumHealthPercentage("ch6_devourer_evanger", 0f);
		if (!Script.actor.isActorDead("ch6_evanger"))
		{
			Script.actor.kill("ch6_evanger");
		}
		// This is skipped once the quest is at state 3 or more, the same state that makes Start
		// hide the actor, so the end dialogue and belt drop happen only before that point.
		if (Script.quest.getQuestState("main6_2") < 3)
		{
			Script.dialogue.startDialogue("dialogue_evanger_finalfight_end");
			Script.spawn.spawnItem("belt_leg_01", 1u, m_actor.transform.position);
		}
	}
}
