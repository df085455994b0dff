/*
 * Opens an attack sequence. Entry marks the player as attacking, cancels casting, knockback and
 * movement, faces the target or the input direction, and may start a jump attack toward a melee
 * target that is out of reach. It then scales animator speed to the attack timing and clears the
 * previous attack animation and any exit_attack trigger. Update keeps the sequence flag, speed and
 * facing current each frame. Exit restores normal speed unless paused and resets the attack move
 * multiplier.
 */
using UnityEngine;

/// <summary>
/// Handles attack start state
/// </summary>
public sealed class player_attack_start : StateMachineBehaviour
{
    private PlayerController m_player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_player = animator.GetComponent<PlayerController>();

        m_player.isAttacking = true;
        m_player.isCasting = false;
        m_player.isKnockback = false;
        m_player.isMoving = false;
        m_player.jumpAttack = false;

        AIController targetAiController = null;

        if (m_player.target)
            targetAiController = m_player.target as AIController;

        if (m_player.target)
        {
            m_player.FaceTarget(m_player.target);
        }
        else
        {
            m_player.FaceControlDirection();
        }

        if (targetAiController != null &&
            !m_player.ranged &&
            !targetAiController.isFear)
        {
            if (targetAiController.switcherType == WorldType.BOTH ||
                targetAiController.switcherType == m_player.switcherType)
            {
                float distance = (m_player.transform.position - targetAiController.transform.position).sqrMagnitude;

                float attackRange = m_player.attackRange * 0.5f;
                // A jump attack needs a squared distance beyond the larger of half the attack
                // range squared and the target's inner sphere squared, and inside
                // maxJumpToDistanceSq. For example, attackRange 4 gives 4 and an inner sphere of
                // 1.5 gives 2.25, so the distance must exceed 4.
                float criticalSq = Mathf.Max(attackRange * attackRange, targetAiController.GetInnerSphere() * targetAiController.GetInnerSphere());

                if (distance > criticalSq && distance < m_player.maxJumpToDistanceSq)
                {
                    m_player.DoJumpAttack();
                }
            }
        }

        // Unlike update, entry applies this scaling even while the game is paused.
        animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, m_player.batIncludingSpecialAttackModifier) * m_player.attackSpeed;

        m_player.previousAttackAnimation = RPGSkill.AttackAnimation.Any;
        m_player.ResetAnimatorTrigger("exit_attack");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Dont process if we are not running the state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        // The sequence flag is set here rather than on entry, so it turns true only once the
        // animator is actually running this state.
        m_player.isAttackSequence = true;

        if (!Game.Instance.paused)
        {
            animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, m_player.batIncludingSpecialAttackModifier) * m_player.attackSpeed;
        }

        if (m_player.ranged)
        {
            var cachedAnimState = m_player.GetAttackAnimState();

            // Ranged players are not turned again during the InAttack phase of the attack
            // animation.
            if (cachedAnimState != PlayerController.AttackAnimState.InAttack)
            {
                int nextStateHash = animator.GetNextAnimatorStateInfo(layerIndex).shortNameHash;

                if (m_player.target && (nextStateHash == 0 || stateInfo.shortNameHash == nextStateHash))
                {
                    m_player.FaceTarget(m_player.target);
                }
                else if (m_player.IsControlDirection() && !m_player.jumpAttack)
                {
                    m_player.FaceControlDirection();
                }
            }
        }
        else
        {
            if (m_player.target)
            {
                m_player.FaceTarget(m_player.target);
            }
            else if (m_player.IsControlDirection() && !m_player.jumpAttack)
            {
                m_player.FaceControlDirection();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Game.Instance.paused) animator.speed = 1.0f;
        m_player.SetAttackMoveSpeedMulti(1.0f);
    }
}
