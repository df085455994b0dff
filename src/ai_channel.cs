/*
 * Holds a pawn in place while a spell channels. Entry calls OnCastEndEvent straight away. Each
 * update, while this state is current and the pawn enabled, sets the animation speed for the
 * current spell; for an active agent it also clears the path when on the NavMesh and sets the
 * speed to 0. Exit returns the animator speed to 1.
 */
using FullSerializer;
using System;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

/// <summary>
/// Channel a single spell.  
/// First cast the spell, wait a bit, until the end.
/// </summary>
public sealed class ai_channel : StateMachineBehaviour
{
    private AIController m_pawn;
  

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn = animator.GetComponent<AIController>();

        m_pawn.OnCastEndEvent();

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // bail if animator is already transitioning
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
        {
            return;
        }

        if (!m_pawn.isEnabled)
        {
            return;
        }

        animator.speed = m_pawn.AnimationSpeedFor(m_pawn.currentCastSpell);
        if (m_pawn.agent && m_pawn.agent.isActiveAndEnabled)
        {
            if (m_pawn.agent.isOnNavMesh)
            {
                m_pawn.agent.Stop();
                m_pawn.agent.ResetPath();
            }
            // Speed is zeroed even off the NavMesh, where Stop and ResetPath are skipped.
            m_pawn.agent.speed = 0f;
        }       
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }
    }
}
