/*
 * Interacting starts the dialogue_krenze_main dialogue with a true flag; hits and death are
 * ignored.
 */
using UnityEngine;

public class ch1_h_krenze_real : ActorScript
{
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_krenze_main", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
