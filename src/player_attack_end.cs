/*
 * Closes an attack sequence. Entry forces normal animator speed, clears the knockback, attack,
 * sequence, movement and jump flags, and calls OnAttackEnd. Update keeps speed at 1 while the
 * state is current, overriding scaling left by earlier attack states. Exit stops attack movement,
 * fades out spawned effects and reactivates the arrow bone when one is set.
 */
using UnityEngine;

/// <summary>
/// Handles attack end state
/// </summary>
public sealed class player_attack_end : StateMachineBehaviour
{
    private PlayerController m_player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = 1.0f;

        m_player = animator.GetComponent<PlayerController>();
        m_player.isKnockback = false;
        m_player.isAttacking = false;
        m_player.isAttackSequence = false;
        m_player.isMoving = false;
        m_player.jumpAttack = false;
        m_player.OnAttackEnd();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Dont process if we are not running the state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        animator.speed = 1.0f;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Game.Instance.paused) animator.speed = 1.0f;

        if (m_player != null)
        {
            m_player.isAttacking = false;
            m_player.StopAttackMove();
            m_player.FadeOutSpawnedAnimFx();

            if (m_player.arrowBone != null)
                m_player.arrowBone.SetActive(true);
        }
    }
}
