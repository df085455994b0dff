/*
 * Animator state hook for movement. Entry clears the controller's action flags, each update sets
 * animator and agent speed according to root-motion use, and exit calls DoStep with 0 and 1.
 */
using UnityEngine;

public sealed class player_moving : StateMachineBehaviour
{
    PlayerController m_player;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_player = animator.GetComponent<PlayerController> ();


		// Entering movement cancels knockback, attack, cast and jump-attack states; isMoving is
		// cleared here as well.
		m_player.isKnockback = false;
        m_player.isAttacking = false;
        m_player.isAttackSequence = false;
        m_player.isStanding = false;
		m_player.isMoving = false;
        m_player.isCasting = false;
        m_player.jumpAttack = false;
    }

    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (Game.Instance.paused) {
			return;
		}

		if (animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash != stateInfo.shortNameHash) {
			return;
		}

		if (m_player.arrowBone != null) {
			m_player.arrowBone.SetActive (true);
		}

		m_player.StopAttackMove ();
		m_player.isStanding = false;
		m_player.isAttackSequence = false;

		// A humanoid rig in default root-motion mode plays at speed 1. Otherwise the clip plays at
		// moveAnimationSpeedFactor and the NavMeshAgent speed is set to realMoveSpeed times
		// moveSpeedFactor.
		bool usingRootMotion = m_player.hasHumanRig && m_player.rootMotionMode == PlayerController.RootMotionMode.Default;

		animator.speed = usingRootMotion ? 1f : m_player.moveAnimationSpeedFactor;

		if (!usingRootMotion) {
			m_player.agent.speed = m_player.realMoveSpeed * m_player.moveSpeedFactor;
		}
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_player.DoStep (0);
        m_player.DoStep (1);
    }
}
