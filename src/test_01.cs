/*
 * When a collider tagged "player" enters, this spawns the zombie warrior ragdoll entity under the
 * name jokul_spawn02_01, then fetches it by that name. There is no guard, so each entry spawns
 * again.
 */
using UnityEngine;

public class test_01 : Trigger 
{
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag == "player")
        {
            Script.spawn.spawnEntity("actors/enemies/zombie_warrior/zombie_warrior_ragdoll", "jokul_spawn02_01", "helper");
            Actor ac = Script.actor.getActor("jokul_spawn02_01");
        }
    }
}
