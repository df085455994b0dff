/*
 * Stun state that halts the pawn's movement, drops its target and cancels casting on entry; update
 * and exit only defer to the base behaviour.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_stun : ai_base
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        m_pawn.StopMovement(true);
        m_pawn.SetTarget(null, false);
        m_pawn.isCasting = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
