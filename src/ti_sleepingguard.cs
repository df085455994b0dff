/*
 * Sleeping guard that drops the key. Interacting while helper "ti_key_dropped" is 1 and quest
 * "heirloom_side1_103" is above 1 marks the key dropped, drops one loot at the "key_drop_box"
 * helper and sets the drop chance to -1. Dying under the same conditions only marks it dropped.
 */
using UnityEngine;

public class ti_sleepingguard : ActorScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ti_key_dropped") == 1 && Script.quest.getQuestState("heirloom_side1_103") > 1)
        {
            Script.quest.setQuestHelperState("ti_key_dropped", 2);

            this.m_actor.DropLoot(Script.getHelper("key_drop_box").transform.position, 1, AIController.AIType.Idle);
            this.m_actor.SetDropLootChance(-1);
        }
    }
    
    public override void OnDeath()
    {
        if (Script.quest.getQuestHelperState("ti_key_dropped") == 1 && Script.quest.getQuestState("heirloom_side1_103") > 1)
        {
            Script.quest.setQuestHelperState("ti_key_dropped", 2);
        }
    }

    public override void OnHit(float damage)
    {
        // not used
    }

}
