/*
 * Interacting starts "dialogue_ishan"; hits and death do nothing.
 */
using UnityEngine;

public class ch5_ishan : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_ishan", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
