/*
 * Runs an enemy's stampede charge. The pawn faces its target once on entry, then is pushed along
 * its forward direction every frame. When a NavMesh raycast one agent radius ahead hits an edge,
 * stampede_end fires. Avoidance priority is raised for the charge, and the saved value is put back
 * on exit.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_stampede : ai_base
{
    private float m_timer;
    private int m_originalPriority = 50;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        m_pawn.ResetAnimatorTrigger("stampede_end");
        m_timer = 0.0f;

        // set a higher agent priority, similar to a player for obstacle avoidance
        m_originalPriority = m_agent.avoidancePriority;
        // In Unity avoidance, lower avoidancePriority values take precedence, so 10 makes other
        // agents give way. The value saved above is what exit restores.
        m_agent.avoidancePriority = 10;

        // look at direction towards target before start
        LookAtTarget();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.canMove)
            return;

        Steer();

        m_pawn.isStampede = true;

        m_timer += Time.deltaTime;

        if (m_agent)
        {
            Vector3 forward = m_pawn.transform.forward * m_agent.speed * Time.deltaTime;

            NavMeshHit hit;

            if (NavMesh.Raycast(m_pawn.transform.position, 
                    m_pawn.transform.position + (m_pawn.transform.forward * (m_pawn.agent.radius)),
                    out hit, NavMesh.AllAreas))
            {
                StopStampede();
            }
            else
            {
                // Move displaces the agent directly without a path. For example, speed 8 during a
                // 0.02 s frame advances 0.16 units.
                m_agent.Move(forward);
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn.isStampede = false;

        // restore priority
        m_agent.avoidancePriority = m_originalPriority;

        m_timer = 0.0f;
    }

    private void StopStampede()
    {
        m_pawn.SetAnimatorTrigger("stampede_end");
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
