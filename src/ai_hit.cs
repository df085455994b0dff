/*
 * Runs the hit-reaction state for a pawn, and for birds it swaps navigation for physics for as
 * long as the state lasts. On entry a bird's agent is stopped, cleared and disabled. Its rigidbody
 * kinematic and gravity flags and its capsule trigger flag are saved, then set so physics moves
 * it, and it is knocked away from its last damager. On exit the saved flags are restored, so enter
 * and exit must pair up. Each update keeps ground units' agents paused or resumed, and checks
 * retreat once the animator starts leaving the state.
 */
using System;

using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AI: Hit state
/// </summary>
public sealed class ai_hit : ai_base
{
    #region public

    #endregion

    #region protected

    #endregion

    #region private

    // whether gravity was enabled 
    private bool m_wasUseGravity;

    // whether we are retreathing from the target after being hit
    private bool m_retreating;

    // save state for birds
    private bool m_wasKinematic = true;

    // save state for birds
    private bool m_wasTrigger = true;

    #endregion

    #region internal

    #endregion

    #region unity

    #endregion

    #region methods

    /// <summary>
    /// Called when the state is entered.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Cleared on each entry so the retreat check in OnStateUpdate runs at most once per hit.
        m_retreating = false;

        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            if (m_agent.isActiveAndEnabled)
            {
                m_agent.Stop();
                m_agent.ResetPath();
                m_agent.enabled = false;
            }

            m_wasKinematic = m_pawn.GetComponent<Rigidbody>().isKinematic;
            m_wasUseGravity = m_pawn.GetComponent<Rigidbody>().useGravity;
            m_wasTrigger = m_pawn.capsule.isTrigger;
            m_pawn.GetComponent<Rigidbody>().isKinematic = false;
            m_pawn.GetComponent<Rigidbody>().useGravity = true;
            m_pawn.capsule.isTrigger = false;

            GameObject lastDamager = m_pawn.lastDamager;
            if (lastDamager)
            {
                // Pushes away from the damager with any downward part dropped: pawn at (0,1,0),
                // damager at (0,3,4) gives (0,-2,-4), then (0,0,-4), then (0,0,-1), so the
                // velocity is (0,0,-5).
                Vector3 normal = m_pawn.transform.position - lastDamager.transform.position;
                if (normal.y < 0)
                    normal.y = 0;
                normal.Normalize();

                m_pawn.GetComponent<Rigidbody>().velocity = normal * 5f;
            }
        }
    }

    /// <summary>
    /// Called on each update while the state is active.
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // During a blend the layer's current state can already be another one, and updates for
        // this state are then ignored.
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        animator.speed = 1;

        if (m_pawn.aiType != AIController.AIType.Bird && !m_pawn.isHitSlide && m_pawn.agent)
        {
            if (!m_pawn.canMove)
                m_pawn.PauseAgent();
            else if (m_pawn.agent.isActiveAndEnabled && m_pawn.IsAgentPaused())
                m_pawn.ResumeAgent();
        }

        // The next-state hash is 0 when no transition is running, so retreat is only checked once
        // a transition out of the hit state has begun.
        int nextStateNameHash = animator.GetNextAnimatorStateInfo(layerIndex).shortNameHash;
        if (nextStateNameHash != 0 && // set next state
            nextStateNameHash != stateInfo.shortNameHash && // next state differs from current hit state
            !m_retreating) // not already retreating
        {
            Actor actor = m_pawn.target;
            if (actor != null)
                m_retreating = UpdateRetreat(Utils.Distance(m_pawn.transform.position, actor.transform.position));
        }
    }

    /// <summary>
    /// Called when the state is exited.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            m_pawn.GetComponent<Rigidbody>().isKinematic = m_wasKinematic;
            m_pawn.GetComponent<Rigidbody>().useGravity = m_wasUseGravity;
            m_pawn.capsule.isTrigger = m_wasTrigger;

            // Dead birds keep their velocity; living ones are stopped in place.
            if (!m_pawn.isDead)
                m_pawn.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    #endregion
}
