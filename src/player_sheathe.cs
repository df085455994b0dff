/*
 * Animator state hook that blends the sheathe and noweapon layers while sheathing. The weights
 * follow the state's normalized time and are applied only when the weapon was sheathed on entry;
 * the time is kept from going backward. Attacking zeroes both layers. If sheathing is still under
 * way at exit, the hook snaps noweapon to full weight and clears the flag.
 */
using UnityEngine;

public sealed class player_sheathe : StateMachineBehaviour
{
    PlayerController m_pawn;
    bool m_wasSheated;
    /// <summary>
    /// Largest normalized time seen since entry, so the weights never move backward; times of 0.8
    /// or more stay in the final branch.
    /// </summary>
    float m_factor;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn = animator.GetComponent<PlayerController>();
        m_factor = 0;
        m_wasSheated = m_pawn.isWeaponSheated;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn.isAttacking) {
            // While attacking, both layers are held at zero and no blending happens.
            m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
            m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
            return;
        }

        if (!m_pawn.isSheathingWeapon) {
            m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
            return;
        } else {
            animator.ResetTrigger ("sheathe_weapon");
        }

        if (m_wasSheated) {
            // E.g. m_factor 0.65 gives sheathe 1 - 0.15 / 0.3 = 0.5 and noweapon 0.5; the two
            // layers cross over between 0.5 and 0.8.
            m_factor = Mathf.Max (m_factor, stateInfo.normalizedTime);

            float weight_sheathe = 0;
            float weight_noweapon = 0;

            // sheathe layer: 0 => 0.2 blend from 0 to 1
            if (m_factor < 0.2f) {
                weight_sheathe = m_factor * 5f;
            }
            // sheathe layer: 0.2 => 0.5 blend at 1
            else if (m_factor < 0.5f) {
                weight_sheathe = 1f;
            }
            // sheathe layer: 0.5 => 0.8 blend at 1 to 0
            else if (m_factor < 0.8f) {
                weight_sheathe = 1f - ((m_factor - 0.5f) / 0.3f);
            }
            // sheathe layer: 0.8 => 1 blend at 0
            else {
                weight_sheathe = 0;
            }

            // noweapon layer: 0 => 0.5 blend at 0
            if (m_factor < 0.5f) {
                weight_noweapon = 0f;
            }
            // noweapon layer: 0.5 => 0.8 blend from 0 to 1
            else if (m_factor < 0.8f) {
                weight_noweapon = ((m_factor - 0.5f) / 0.3f);
            }
            // noweapon layer: 0.8 => 1 blend at 1
            else {
                weight_noweapon = 1f;
            }

            m_pawn.SetAnimationLayerWeight ("sheathe", weight_sheathe, true);
            m_pawn.SetAnimationLayerWeight ("noweapon", weight_noweapon, true);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn != null) {
            // An attack at exit zeroes both layers and cancels sheathing.
            if (m_pawn.isAttacking) {
                m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
                m_pawn.SetAnimationLayerWeight ("noweapon", 0, true);
                m_pawn.isSheathingWeapon = false;
                return;
            }

            // Leaving mid-sheathe snaps to the end pose: noweapon at full weight and sheathe off.
            if (m_pawn.isSheathingWeapon) {
                m_pawn.isSheathingWeapon = false;
                m_pawn.SetAnimationLayerWeight ("sheathe", 0, true);
                m_pawn.SetAnimationLayerWeight ("noweapon", 1, true);
            }
        }
    }
}
