/*
 * Drives one spell cast from the animator state, outside ai_base. Entry falls back to idle when
 * the pawn has no skill cast sequence or no target to face. The first update that passes the
 * checks begins casting once; each update then sets the animation speed for the spell, halts the
 * agent unless the spell allows moving, and either marks channeling or keeps facing the target.
 * Exit resets the animation speed and ends a cast still in progress.
 */
using FullSerializer;
using System;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

/// <summary>
/// Fire a single spell.  
/// First cast the spell, wait a bit, update position and turning until the end.
/// </summary>
public sealed class ai_cast : StateMachineBehaviour
{
	private AIController m_pawn;
    private bool m_preCasted;

    /// <summary>
    /// Returns whether a target exists. The pawn turns only when it has no agent or its agent is
    /// enabled, but it still reports true when it did not turn.
    /// </summary>
    private bool FaceTarget()
    {
        if (m_pawn.target == null)
        {
            return false;
        }

        GameObject go = m_pawn.target.gameObject;
        if (go == null)
        {
            return false;
        }

        if (!m_pawn.agent || m_pawn.agent.enabled)
        {
            Vector3 forward = go.transform.position - m_pawn.gameObject.transform.position;
            m_pawn.Face2D(forward.normalized);
        }

        return true;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		m_pawn = animator.GetComponent <AIController>();
        
        var sequence = m_pawn.GetSkillCastSequence();
        if( sequence < 1 )
        {
            m_pawn.SetAnimatorTrigger("idle");
        }
        else if( !FaceTarget() )
        {
            m_pawn.SetAnimatorTrigger("idle");
        }
        m_preCasted = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        if ( !m_pawn )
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

        // m_preCasted makes BeginCasting happen once per entry, on the first update that passes
        // the checks above rather than on entry.
        if (!m_preCasted)
        {
            m_preCasted = true;
            if (m_pawn.currentCastSpell)
            {
                m_pawn.currentCastSpell.BeginCasting(m_pawn);
            }
        }



        animator.speed = m_pawn.AnimationSpeedFor(m_pawn.currentCastSpell);

        // While a manual move is active the agent is left alone, so that move is not stopped.
        if (m_pawn.manualMoveToDestination)
        {
            return;
        }
        bool shouldStop = true;
        if (m_pawn.currentCastSpell && m_pawn.currentCastSpell.canMoveWhileCasting)
        {
            shouldStop = false;
        }
        if (shouldStop && m_pawn.agent && m_pawn.agent.isActiveAndEnabled && m_pawn.agent.isOnNavMesh)
        {
            m_pawn.agent.Stop();
            m_pawn.agent.ResetPath();
        }

        if (m_pawn.currentCastSpell && m_pawn.currentCastSpell.isChanneled)
        {
            m_pawn.SetAnimatorBool("channeling", true);   
        }
        else if (m_pawn.canTurn && m_pawn.ShouldTurnFor(m_pawn.currentCastSpell))
        {
            // Losing the target mid-cast drops the pawn back to idle.
            if (!FaceTarget())
            {
                m_pawn.SetAnimatorTrigger("idle");
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }
        // A cast still in the MidCast state when this state ends is closed here through
        // OnCastEndEvent.
        if (m_pawn && m_pawn.castingState == RPGActor.CastingState.MidCast)
        {
            m_pawn.OnCastEndEvent();
        }
    }
}
