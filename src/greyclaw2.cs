/*
 * Shows bark 12770 from this actor when it is interacted with; hits and death do nothing.
 */
using System;
using Random = UnityEngine.Random;

public class greyclaw2 : ActorScript
{
    override public void OnInteract()
    {
        Script.showBark(m_actor, 12770, 3, false, false, VoiceoverManager.Priority.High, null, true, true);
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
