/*
 * Sends an enemy back to its starting position, or to a random point in its chase area when it has
 * one, then decides each frame whether to keep walking, go idle or resume chasing. Entry clears
 * the aggression and alert flags. Trickster pawns skip the walk entirely and are pushed to idle.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_return_to_start : ai_base
{
    private float m_timer;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        m_timer = 0.0f;

        m_pawn.aggresive = false;
        m_pawn.wasAlerted = false;

        if (m_pawn.aiType == AIController.AIType.Trickster)
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        m_pawn.SetTarget(null);
        m_pawn.isCasting = false;

        GoBack();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        if (m_pawn.aiType == AIController.AIType.Trickster)
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.moveSpeedFactor * m_pawn.moveAnimationSpeedFactor);

        Steer();
        // m_timer counts time spent in this state. Both target checks below require more than 2
        // seconds, so no chase starts during the first 2 seconds of the return.
        m_timer += Time.deltaTime;

        if (!m_pawn.canMove)
            m_pawn.PauseAgent();

        if (m_pawn.isDead)
        {
            m_pawn.SetAnimatorTrigger("death");
            return;
        }

        if (!m_pawn.canMove)
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        Actor chaseTargetCache = m_pawn.target;

        if (chaseTargetCache == null && m_timer > 2.0f)
        {
            chaseTargetCache = m_pawn.FindTarget();
            if (chaseTargetCache != null && chaseTargetCache.isDead)
                chaseTargetCache = null;
        }

        if (chaseTargetCache != null && m_timer > 2.0f)
        {
            m_pawn.SetAnimatorTrigger("chase");
        }
        else if (m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= m_pawn.agent.stoppingDistance + 0.5f)
        {
            m_pawn.SetAnimatorTrigger("idle");
        }
        else if (m_agent.pathStatus != NavMeshPathStatus.PathComplete)
        {
            m_pawn.SetAnimatorTrigger("idle");
        }
    }

    public override void OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        base.OnDamage(damage, damager, cfg);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    private void GoBack()
    {
        if (m_pawn.IsAgentPaused())
            m_pawn.ResumeAgent();

        if (m_agent.isActiveAndEnabled)
        {
            Vector3 endpos = m_pawn.chaseArea == null ? m_pawn.startingPosition : m_pawn.chaseArea.RandomPointInsidePreciseConvex2D();

            MoveAgentTo(endpos);
        }

        m_pawn.canTurn = true;

        Steer();
    }
}
