/*
 * Starts dialogue01 on interaction; hits and death have no effect.
 */
using UnityEngine;

// Actor
// Script Name: npc01
//

public class npc01 : ActorScript 
{
	public override void OnInteract()
	{
		Script.dialogue.startDialogue("dialogue01", true, true);
	}

	public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
