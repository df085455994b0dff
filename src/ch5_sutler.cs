/*
 * Interacting starts "dialogue_sutler"; hits and death do nothing.
 */
using UnityEngine;

public class ch5_sutler : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_sutler", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
