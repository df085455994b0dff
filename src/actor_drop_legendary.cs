/*
 * When the actor dies, its legendary item is dropped once, just in front of it. A quest-helper
 * flag guards the drop and is set to 1 right after spawning, so any later death spawns nothing.
 */
using UnityEngine;

public class actor_drop_legendary : ActorScript
{
    public string legendary;
    public string legendary_questHelper = "";
    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {
        if (Script.quest.getQuestHelperState(legendary_questHelper) == 0)
        {
            Vector3 forw = transform.position;
            // Only the x and z of the forward vector are used, with y fixed at 0.5. An actor at
            // (10,0,5) facing +z drops the item at (10,0.5,6).
            forw += new Vector3(transform.forward.x, 0.5f, transform.forward.z);
            Script.spawn.spawnItemSynced(legendary, 1, forw, true);
            Script.quest.setQuestHelperState(legendary_questHelper, 1);
        }
    }

    public override void OnInteract()
    {

    }
} 
