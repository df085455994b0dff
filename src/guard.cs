/*
 * Starts the guard dialogue on interaction; hits and death do nothing.
 */
using UnityEngine;

// Actor
// Script Name: guard
//

public class guard : ActorScript 
{
	public override void OnInteract()
	{
		Script.dialogue.startDialogue("dialogue_guard", true, true);
	}

	public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
