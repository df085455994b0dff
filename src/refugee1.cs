/*
 * Shows a popup over the refugee1 actor whenever it is interacted with; hits and death do nothing.
 */
using System;
using Random = UnityEngine.Random;

public class refugee1 : ActorScript
{
    override public void OnInteract()
    {
        ScriptShadows.add_actor_popup("refugee1", "#12766", 4.0f);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
