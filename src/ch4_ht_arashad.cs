/*
 * Starts the dialogue_lowkya_arashad dialogue when this actor is interacted with; hits and death
 * do nothing.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_ht_arashad : ActorScript
{
    override public void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_lowkya_arashad", false);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
