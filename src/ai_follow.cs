/*
 * Follow state: each update, unless the animator is heading to idle or the pawn is disabled, a
 * pawn within followDistance of the player halts and goes idle. Otherwise it scales its animation
 * to its move speed and steers the agent toward the player with a 0.5 stopping distance.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_follow : ai_base
{
    public ai_follow()
    {

    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetNextAnimatorStateInfo(layerIndex).IsName("idle"))
            return;

        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        Vector3 pawnPos = m_pawn.transform.position;
        Vector3 playerPos = Game.player.transform.position;
        if (Utils.Distance(pawnPos, playerPos) < m_pawn.followDistance)
        {
            // Velocity and acceleration are zeroed along with Stop and ResetPath so the agent
            // halts in place instead of coasting.
            m_agent.velocity = Vector3.zero;
            m_agent.acceleration = 0f;
            m_agent.Stop();
            m_agent.ResetPath();
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.moveSpeedFactor * m_pawn.moveAnimationSpeedFactor);

        Steer();
        m_pawn.agent.stoppingDistance = 0.5f;
        MoveAgentTo(playerPos);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
