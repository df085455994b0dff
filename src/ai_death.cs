/*
 * Death animator state: on entry it picks one of two death animations. While the state is current,
 * it restores normal animator speed for enabled pawns, and birds have their agent stopped and
 * disabled and their rigidbody made non-kinematic with gravity and a solid capsule, so they fall.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_death : ai_base
{
    public ai_death()
    {

    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // The integer Random.Range excludes its maximum, so death_index is 0 or 1.
        m_pawn.SetAnimatorInteger("death_index", Random.Range(0, 2));
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }

        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            if (m_agent.isActiveAndEnabled)
            {
                m_agent.Stop();
                m_agent.ResetPath();
                m_agent.enabled = false;
            }

            m_pawn.GetComponent<Rigidbody>().isKinematic = false;
            m_pawn.GetComponent<Rigidbody>().useGravity = true;
            m_pawn.capsule.isTrigger = false;
        }
    }
}
