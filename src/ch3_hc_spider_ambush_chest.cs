/*
 * The same one-shot ambush as the main spider trigger, but it summons only ambush_spider_04, on
 * the first player entry.
 */
using UnityEngine;

public class ch3_hc_spider_ambush_chest : Trigger
{
    private bool m_entered;

    public ch3_hc_spider_ambush_chest() : base()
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
            Script.actor.summon("ambush_spider_04");
            this.m_entered = true;
        }
    }
}
