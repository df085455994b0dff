/*
 * Shows a popup over the peasant3 actor whenever it is interacted with; hits and death do nothing.
 */
using System;
using Random = UnityEngine.Random;

public class peasant3 : ActorScript
{
    override public void OnInteract()
    {
        ScriptShadows.add_actor_popup("peasant3", "#12764", 4.0f);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
