/*
 * On death, sets the quest helper named by questHelper to 3; hits and interaction do nothing.
 */
using UnityEngine;

public class ch5_sw_lure_actor : ActorScript
{
    public string questHelper = string.Empty;

    public override void OnDeath()
    {
        Script.quest.setQuestHelperState(questHelper, 3);  
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
}
