/*
 * Interacting with this actor starts the dialogue_ataka dialogue, and hits and death do nothing.
 */
using UnityEngine;

public class ch3_bc_ataka : ActorScript
{
    public override void OnInteract() 
    {
        ScriptShadows.start_dialogue("dialogue_ataka", true);
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
