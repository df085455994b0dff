/*
 * Trigger that summons three ambush spiders the first time a player-tagged collider enters. Later
 * entries do nothing because m_entered stays true for the life of the instance.
 */
using UnityEngine;

public class ch3_hc_spider_ambush : Trigger
{
    private bool m_entered;

    public ch3_hc_spider_ambush() : base()
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        if (!this.IsPlayerTag(col))
        {
            return;
        }
        if (!this.m_entered)
        {
            Script.actor.summon("ambush_spider_01");
            Script.actor.summon("ambush_spider_02");
            Script.actor.summon("ambush_spider_03");
            this.m_entered = true;
        }
    }
}
