using UnityEngine;

/// <summary>
/// Handles casting state for player
/// </summary>
public sealed class player_cast : StateMachineBehaviour
{
    private PlayerController m_pawn;
    // Did we trigger cast for the current animation?
    private bool m_preCasted;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn = animator.GetComponent<PlayerController>();

        // If the player is not casting or no sequence is set, it falls back to idle. The cast
        // flags are left as they are.
        if (!m_pawn.isCasting)
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        int cast_sequence = m_pawn.GetSkillCastSequence();

        if (cast_sequence < 1)
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        m_preCasted = false;
        m_pawn.SetAnimatorInteger("cast_sequence", cast_sequence);
        // Clears any queued attack input, so the cast is not cut by an attack transition.
        m_pawn.ResetAnimatorTrigger("attack");
        m_pawn.SetAnimatorBool("attack_action", false);

        if (!m_pawn.hasCasted)
        {
            if (m_pawn.target)
            {
                m_pawn.FaceTarget(m_pawn.target);
            }
            else
            {
                m_pawn.FaceControlDirection();
            }
        }

        m_pawn.isMoving = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn == null)
            return;

        if (Game.Instance.paused)
            return;

        // Dont process if we are not running the state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        bool canFaceTargetOnSkillRotate = m_pawn.currentCastSpell == null ||
            (m_pawn.currentCastSpell != null && m_pawn.currentCastSpell.canSkillRotate);

        // dont rotate if in a middle of a skill that canSkillRotate is false
        if (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance.CurrentLockedTarget != null)
        {
            canFaceTargetOnSkillRotate = false;
        }

        if (!m_pawn.hasCasted)
        {
            if (!m_pawn.isCasting || canFaceTargetOnSkillRotate)
            {
                // player didnt move again, set face target and wait for the cast end animation
                if (m_pawn.target)
                {
                    m_pawn.FaceTarget(m_pawn.target);
                }
                else
                {
                    m_pawn.FaceControlDirection();
                }
            }
        }

        HandleBeginCasting();

        // Playback speed follows the current spell. It is set after the pause check, so it stays
        // put while paused.
        animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.AnimationSpeedFor(m_pawn.currentCastSpell));
    }

    private void HandleBeginCasting()
    {
        // Call pre cast only once, and try not make calls again, 
        // as the player can de-sync from the animation
        if (!m_preCasted)
        {
            m_preCasted = true;

            if (m_pawn.currentCastSpell)
            {
                m_pawn.currentCastSpell.BeginCasting(m_pawn);
            }
        }
    }
}
