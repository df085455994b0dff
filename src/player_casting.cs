/*
 * Animator state hook for casting. On entry it marks the PlayerController as casting, clears the
 * attack trigger and turns toward the target or the input direction. Each update sets the animator
 * speed from the current spell and keeps the player facing either the input direction or the
 * target. On exit it clears casting unless the controller is still in pre-cast, re-enables attacks
 * and stops the attack move.
 */
using UnityEngine;

public sealed class player_casting : StateMachineBehaviour
{
    PlayerController m_player;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up on every entry and cached for update and exit.
        m_player = animator.GetComponent<PlayerController> ();
        m_player.isCasting = true;
		m_player.isKnockback = false;
        m_player.ResetAnimatorTrigger ("attack");
        m_player.SetAnimatorBool ("attack_action", false);

        // The player turns only before the spell has gone off.
        if (!m_player.hasCasted) {
            if (m_player.target) {
                m_player.FaceTarget (m_player.target);
            } else {
                m_player.FaceControlDirection ();
            }
        }
    }

    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (Game.Instance.paused) {
			return;
		}

        // During a transition into this state the current state is still the previous one, so
        // updates wait until this state is current.
        if (animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash != stateInfo.shortNameHash) {
            return;
        }

        if (!m_player) {
            return;
        }

        if (m_player.isRolling) {
            return;
        }

        animator.speed = UnityUtils.GetAnimatorSpeed (m_player.AnimationSpeedFor (m_player.currentCastSpell));

        // Turning with input is allowed when no spell is being cast or the spell permits rotation.
        bool canFaceControlDirection =
            m_player.currentCastSpell == null ||
            m_player.currentCastSpell.canSkillRotate;

        bool faceTargetRotation = m_player.currentCastSpell != null && m_player.currentCastSpell.faceTargetDuringCasting;

        // with gamepad targeting, we always want to face the target, so that we can easily skill through them
        if (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance.CurrentLockedTarget != null) {
            // A gamepad lock-on forces facing the target, whatever the spell settings are.
            canFaceControlDirection = false;
            faceTargetRotation = true;
        }

        // Free rotation wins when it is allowed and the spell doesn't require facing; otherwise
        // the player turns toward the target or input only before the cast fires.
        if (canFaceControlDirection && !faceTargetRotation) {
            m_player.FaceControlDirection ();
        }
        else if (!m_player.hasCasted) {
            if (!m_player.isCasting || canFaceControlDirection) {
                if (m_player.target) {
                    m_player.FaceTarget (m_player.target);
                } else {
                    m_player.FaceControlDirection ();
                }
            }
        }
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!m_player) {
            return;
        }

        // Leaving during pre-cast keeps isCasting set.
        if (m_player.castingState != RPGActor.CastingState.PreCast) {
            m_player.isCasting = false;
        }
        m_player.canAttack = true;
        m_player.StopAttackMove ();

        if (m_player) {
            m_player.ResetTrailSettingsSkill ();
        }
    }
}
