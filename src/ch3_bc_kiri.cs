/*
 * Interacting with Kiri starts dialogue_kiri2 every time, and hits and death do nothing.
 */
using UnityEngine;

public class ch3_bc_kiri : ActorScript
{
    public override void OnInteract() 
    {
        ScriptShadows.start_dialogue("dialogue_kiri2", true);
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
