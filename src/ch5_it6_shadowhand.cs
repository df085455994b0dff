/*
 * Sets the actor's minimumLifePercent to 5%, and on the first hit that leaves it under 10% it
 * opens the area's entrance and exit obstacles and starts the shadowhand dialogue.
 */
using UnityEngine;

public class ch5_it6_shadowhand : ActorScript
{
    /// <summary>
    /// Set once the handover has run and never reset.
    /// </summary>
    private bool m_handedOver;

    public override void Start()
    {
        base.Start();
        m_actor.minimumLifePercent = 0.05f;
    }

    public override void OnInteract()
    {
    }
    
    public override void OnHit(float damage)
    {
        // The first hit below 10% unblocks the obstacles and starts the dialogue, once only.
        if (!m_handedOver && m_actor.lifePercent < 0.1f)
        {
            m_handedOver = true;
            Script.actor.setNavMeshObstacleEnabled("it6_bf_area_entrance_obstacle", false);
            Script.actor.setNavMeshObstacleEnabled("it6_bf_area_exit_obstacle", false);

            Script.dialogue.startDialogue("dialogue_it6_shadowhand");
        }
    }
    
    public override void OnDeath()
    {
    }

    public static void Bark()
    {
    }
}
