/*
 * Starts dialogue_lowkya_arashad, the same dialogue as ch4_ht_arashad, when this actor is
 * interacted with.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_o_saleen : ActorScript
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
