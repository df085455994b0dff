/*
 * Idle behaviour for a pawn with nothing to do. Entry attaches the bored effect if none is active
 * and clears the aggression and alert flags. Each update, unless the game is paused or nearly
 * frozen, holds the agent still and counts boringTimer toward boringTime to trigger patrol.
 * Hostile pawns also look for a target close enough to start a chase.
 */
using UnityEngine;

public sealed class ai_bored : ai_base
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (m_pawn.onBoredFX)
        {
            // The activeSelf check makes a deactivated instance get replaced instead of reused.
            if (m_pawn.boredFXInstance == null || !m_pawn.boredFXInstance.gameObject.activeSelf)
            {
                m_pawn.boredFXInstance = FX.Spawn<FX>(m_pawn.onBoredFX, m_pawn.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
            }
        }
        m_pawn.aggresive = false;
        m_pawn.wasAlerted = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Game.Instance && (Game.Instance.paused || Game.timeScale<0.1f))
        {
            return;
        }

        if (m_pawn == null)
        {
            return;
        }

        // bail if animator is already transitioning
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
        {
            return;
        }

        if (!m_pawn.isEnabled)
        {
            return;
        }
        animator.speed = 1f;
        
        if (m_pawn.agent.isActiveAndEnabled)
        {
            m_pawn.agent.velocity = Vector3.zero;
        }
        
        m_pawn.boringTimer += Time.deltaTime;
        if ((m_pawn.boringTimer > m_pawn.boringTime) && (m_pawn.patrolChance>0))
        {
            m_pawn.boringTimer = 0f;
            m_pawn.patrolTimer = m_pawn.patrolInterval;
            // A roaming NPC with a path of two or more points stays put instead of patrolling
            // while the player is within 60 degrees ahead and close. The timer still resets, so
            // the check repeats after another boringTime.
            if (m_pawn.isNpc && m_pawn.aiType == AIController.AIType.Roamer && m_pawn.patrolPathPoints != null && m_pawn.patrolPathPoints.Length > 1 && IsActorInFront(Game.player, 60f, 0.75f, 0f))
            {
                return;
            }
            if (m_pawn.agent.isActiveAndEnabled)
            {
                m_pawn.agent.isStopped = false;
            }
            m_pawn.SetAnimatorTrigger("patrol");
        }

        if (m_pawn.hostile)
        {
            // keep triggering idle as long as there's no close target.
            Actor target = m_pawn.FindTarget(true);
            if (target != null && !target.isDead && !m_pawn.isHitSlide)
            {
                float distSqr = (m_pawn.gameObject.transform.position - target.transform.position).sqrMagnitude;
                float chaseDist = m_pawn.chaseDistance;
                
                // Injured or alerted pawns react from three times as far: a chaseDistance of 10
                // becomes 30, compared as a squared distance of 900 to avoid a square root.
                if (m_pawn.IsInjured() || m_pawn.wasAlerted)
                {
                    chaseDist *= 3f;
                }

                if (distSqr < (chaseDist * chaseDist))
                {
                    m_pawn.isPatrolling = false;
                    if (m_pawn.agent.isActiveAndEnabled)
                    {
                        m_pawn.agent.isStopped = false;
                    }
                    if (m_pawn.isChasing)
                    {
                        m_pawn.SetAnimatorTrigger("chase");
                    }
                    // This runs whenever the target is within range, even when the pawn is not
                    // flagged as chasing.
                    Game.Instance.SendChaseSignal(m_pawn, target, m_pawn.chaseSignalRadius);
                }
            }
        }
    }
}
