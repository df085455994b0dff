/*
 * Interacting starts the dialogue_saleen dialogue; hits and death have empty handlers.
 */
using UnityEngine;

public class ch2_o_saleen : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_saleen", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
