/*
 * Shows bark 12772 from this actor on interaction and sets the ch4strike helper state to 2.
 */
using System;
using Random = UnityEngine.Random;

public class greyclaw4 : ActorScript
{
    override public void OnInteract()
    {
        Script.showBark(m_actor, 12772, 3, false, false, VoiceoverManager.Priority.High, null, true, true);
        Script.quest.setQuestHelperState("ch4strike", 2);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
