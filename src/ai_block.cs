/*
 * Holds a blocking stance. On entry the pawn may not attack, its casting flag is cleared, and an
 * active agent is halted with its path and velocity cleared. Each update turns the pawn toward its
 * target, and exit restores canAttack.
 */
using UnityEngine;

public sealed class ai_block : ai_base
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        m_pawn.canAttack = false;
        m_pawn.isCasting = false;

        if (m_agent.isActiveAndEnabled)
        {
            m_agent.Stop();
            m_agent.ResetPath();
            m_agent.velocity = Vector3.zero;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Actor target = m_pawn.target;
        if (target)
        {
            Vector3 vectorToTarget = Utils.DirectionTo(m_pawn.transform.position, target.transform.position);
            m_pawn.Face2D(vectorToTarget);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        m_pawn.canAttack = true;
    }
}
