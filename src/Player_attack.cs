/*
 * Drives a player attack animation state. It sets PlayerController flags, scales animator speed to
 * the attack timing and keeps the player turned toward a target or the input direction.
 * OnStateEnter caches the controller from the animator's object, and update and exit rely on that
 * cached reference. Entry also picks the special-attack multiplier and may launch a jump attack
 * toward a melee target that is out of reach. Exit clears the attacking and jump flags and sets
 * both the attack move multiplier and the special multiplier back to 1.
 */
using UnityEngine;

public sealed class player_attack : StateMachineBehaviour
{
    /// <summary>
    /// Precomputed hashes of the two states treated as special attacks, so entry compares ints
    /// instead of hashing strings.
    /// </summary>
    static class Animations
    {
        public readonly static int AttackA3 = Animator.StringToHash("attack_a3");
        public readonly static int AttackB3 = Animator.StringToHash("attack_b3");
    }

    private PlayerController m_player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_player = animator.GetComponent<PlayerController>();

        // Special states take the bat multiplier and every other attack state resets it to 1, so a
        // value left from a special swing never carries into a normal one.
        if (IsSpecialAttackAnim(stateInfo))
        {
            m_player.specialAttackMultiplier = m_player.specialBatMultiplier;
        }
        else
        {
            m_player.specialAttackMultiplier = 1.0f;
        }
        
        if (!Game.Instance.paused)
        {
            // Speed is the state length divided by the attack modifier, floored at 0.01 to avoid
            // dividing by zero, times attackSpeed. For example, length 1.0 with modifier 0.5 and
            // attackSpeed 1 gives speed 2. This is skipped while the game is paused.
            animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, m_player.batIncludingSpecialAttackModifier) * m_player.attackSpeed;
        }

        m_player.isAttacking = true;
        m_player.isAttackSequence = true;
        m_player.isCasting = false;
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
                // All distances here are squared. For example, attackRange 4 halves to 2, which
                // squares to 4, and an inner sphere of 1.5 squares to 2.25. A jump attack then
                // needs a squared distance above 4 and below maxJumpToDistanceSq.
                float criticalSq = Mathf.Max(attackRange * attackRange, targetAiController.GetInnerSphere() * targetAiController.GetInnerSphere());

                if (distance > criticalSq && distance < m_player.maxJumpToDistanceSq)
                {
                    m_player.DoJumpAttack();
                }
            }
        }

        m_player.OnAttack();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Dont process if we are not running the state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!Game.Instance.paused)
        {
            animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, m_player.batIncludingSpecialAttackModifier) * m_player.attackSpeed;
        }

        if (m_player.ranged)
        {
            var cachedAnimState = m_player.GetAttackAnimState();

            if (cachedAnimState != PlayerController.AttackAnimState.InAttack)
            {
                // Hash 0 means no transition is pending. Re-facing the target is also allowed
                // while transitioning back into this same state.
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
        m_player.isAttacking = false;
        m_player.jumpAttack = false;
        m_player.SetAttackMoveSpeedMulti(1.0f);
        m_player.specialAttackMultiplier = 1.0f;
    }

    private bool IsSpecialAttackAnim(AnimatorStateInfo stateInfo)
    {
        return stateInfo.shortNameHash == Animations.AttackA3 || stateInfo.shortNameHash == Animations.AttackB3;
    }
}
