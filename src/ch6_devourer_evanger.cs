/*
 * When this actor dies, it starts the Evanger final-fight end dialogue and drops one belt_leg_01
 * item where it stood.
 */
using UnityEngine;

public class ch6_devourer_evanger : ActorScript
{
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		Script.dialogue.startDialogue("dialogue_evanger_finalfight_end");
		Script.spawn.spawnItem("belt_leg_01", 1u, m_actor.transform.position);
	}
}
