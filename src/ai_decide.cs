/*
 * Resets the animator to normal speed on entry, but only for an existing, enabled pawn.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_decide : ai_base
{
    public ai_decide()
    {

    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn && m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }
    }
}
