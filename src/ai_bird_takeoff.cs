/*
 * Lifts a grounded pawn into the air over its animator state. The nav agent is disabled, and the
 * target is birdFlyHeight above plus realMoveSpeed ahead. Each update moves along an ease-in
 * curve, and on exit the pawn becomes a Bird type; any queued attack trigger is cleared on both
 * entry and exit.
 */
using UnityEngine;

public sealed class ai_bird_takeoff : ai_base
{
    Vector3 srcPosition;
    Vector3 dstPosition;
    float m_factor;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        m_pawn.SetNavAgentEnabled(false);
        m_pawn.ResetAnimatorTrigger("attack");

        if (m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }

        srcPosition = m_pawn.transform.position;
        dstPosition = srcPosition + Vector3.up * m_pawn.birdFlyHeight + m_pawn.transform.forward * m_pawn.realMoveSpeed;
        m_factor = 0f;
        if (m_pawn.birdTakeoffFX != null)
        {
            FX.Spawn(m_pawn.birdTakeoffFX, srcPosition, Quaternion.identity);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (m_pawn == null)
        {
            return;
        }
        // The agent is disabled again every frame so it stays off for the whole lift.
        m_pawn.SetNavAgentEnabled(false);
        // never go back down
        m_factor = Mathf.Max(m_factor, stateInfo.normalizedTime);
        // Squaring gives an ease-in: halfway through the state the pawn has covered 25% of the
        // way.
        float normalized = m_factor * m_factor;
        m_pawn.transform.position = Vector3.Lerp(srcPosition, dstPosition, normalized);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (m_pawn == null)
        {
            return;
        }
        m_pawn.ResetAnimatorTrigger("attack");
        m_pawn.aiType = AIController.AIType.Bird;
    }
}
