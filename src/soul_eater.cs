/*
 * Sets the ch1carissafight_playeralive helper to 3 when this actor dies; hits and interaction do
 * nothing.
 */
using UnityEngine;

public class soul_eater : ActorScript {

	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch1carissafight_playeralive", 3);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
	}
}
