/*
 * Large spider that, on death, drops one special03 where it died and lowers spidercounter by one
 * while the counter is above 1. At 3 it drops and becomes 2; at 1 nothing happens.
 */
using UnityEngine;

public class spider_big : ActorScript
{
    public spider_big() { }

    public override void OnDeath()
    {
        if(Script.quest.getQuestHelperState("spidercounter")>1)
        {
            Script.spawn.spawnItem("special03",1,transform.position);
            Script.quest.setQuestHelperState("spidercounter",Script.quest.getQuestHelperState("spidercounter") -1);
        }
    }

    public override void OnHit( float damage )
    {
    }

    public override void OnInteract()
    {
    }
}
