/*
 * Wind-up state before a stampede. It clears a pending chase trigger, halts movement and attack
 * movement, and keeps the pawn turned toward its target.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_stampede_begin : ai_base
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        m_pawn.ResetAnimatorTrigger("chase");

        // look at direction towards target before start
        LookAtTarget();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // These stops run before the current-state check, so they also apply while the animator is
        // still blending into or out of this state.
        m_pawn.StopMovement(false);
        m_pawn.StopAttackMove();

        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        LookAtTarget();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    private void LookAtTarget()
    {
        Actor target = m_pawn.target;

        if (target)
        {
            m_pawn.Face2D(Utils.DirectionTo(m_pawn.transform.position, target.transform.position));
        }
    }

}
