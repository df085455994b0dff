/*
 * Shows a popup over the noble9 actor whenever it is interacted with; hits and death do nothing.
 */
using System;
using Random = UnityEngine.Random;


public class noble9 : ActorScript
{
    override public void OnInteract()
    {
        ScriptShadows.add_actor_popup("noble9", "#12789", 4.0f);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
