/*
 * Starts the dialogue_lowkya_tennok dialogue when this actor is interacted with; hits and death do
 * nothing.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_tennok : ActorScript
{
    override public void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_lowkya_tennok", false);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
