/*
 * Animator state hook for the start of sheathing. If the weapon was sheathed on entry, it raises
 * the sheathe layer with the transition progress while holding noweapon at zero, and leaves
 * sheathe at full weight on exit. Attacking zeroes both layers.
 */
using UnityEngine;

public sealed class player_sheathe_start : StateMachineBehaviour
{
    PlayerController m_pawn;
    float m_blend;
    bool m_wasSheated;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn = animator.GetComponent<PlayerController>();
        m_blend = 0;
        m_wasSheated = m_pawn.isWeaponSheated;
    }

    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn.isAttacking) {
            m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
            m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
            return;
        }

        if (m_wasSheated) {
            // The transition's normalized time is wrapped into 0..1 and kept at its maximum, so
            // the weight only rises.
            m_blend = Mathf.Max (m_blend, Mathf.Repeat(animator.GetAnimatorTransitionInfo (layerIndex).normalizedTime, 1f));

            if (m_pawn != null) {
                m_pawn.SetAnimationLayerWeight ("sheathe", m_blend, true);
                m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
            }
        }
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn != null) {
            if (m_pawn.isAttacking) {
                m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
                m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
                return;
            }

            if (m_wasSheated) {
                // Ends with the sheathe layer fully weighted and noweapon off.
                m_pawn.SetAnimationLayerWeight ("sheathe", 1, true);
                m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
            }
        }
    }
}
