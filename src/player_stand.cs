/*
 * Animator state hook for standing. Entry marks the controller as standing and stops attack moves
 * and movement. Each update, unless a transition toward moving, rolling or an attack start is
 * under way, halts the NavMeshAgent and keeps the standing flags set. Exit clears isStanding. The
 * nested class holds the hashed state names used for that check.
 */
using UnityEngine;

public sealed class player_stand : StateMachineBehaviour
{
    PlayerController m_pawn;
    float m_peerAttackTime = 0;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		m_pawn = animator.GetComponent<PlayerController>();

        if (m_pawn != null) {
            m_pawn.isAttacking = false;
            m_pawn.isAttackSequence = false;
            m_pawn.isStanding = true;
            m_pawn.isMoving = false;
            m_pawn.StopAttackMove();
            m_pawn.StopMovement(false);

        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // During a transition into this state the current state is still the previous one, so
        // updates wait until this state is current.
        if (animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash != stateInfo.shortNameHash) {
            return;
        }

        // See if we need to change animation states to moving
        AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo (layerIndex);

        // Leaves the agent alone while the animator is already heading into movement, roll or an
        // attack start, so the next state's motion isn't stopped.
        if (nextState.shortNameHash == Animations.PlayerMoving ||
            nextState.shortNameHash == Animations.PlayerRoll ||
            nextState.shortNameHash == Animations.PlayerAttackStart ||
            nextState.shortNameHash == Animations.PlayerAttackStartA ||
            nextState.shortNameHash == Animations.PlayerAttackStartB) {
            return;
        }

        if (m_pawn == null) {
            return;
        }

        // When input is ignored, the controller stops movement. Otherwise the path is cleared
        // unless the player steers manually to a destination, and isOnNavMesh guards those agent
        // calls, which need the agent to be placed on a NavMesh.
        if (m_pawn.IsIgnoreInput(true)) {
            m_pawn.StopMovement(false);
        } else if (!m_pawn.manualMoveToDestination && m_pawn.agent.isOnNavMesh) {
            m_pawn.agent.ResetPath ();
            m_pawn.agent.Stop ();
        }

        if (m_pawn.arrowBone != null) {
            m_pawn.arrowBone.SetActive (true);
        }

        m_pawn.isAttacking = false;
        m_pawn.isAttackSequence = false;
		m_pawn.isStanding = true;

        animator.speed = 1;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn != null) {
            m_pawn.isStanding = false;
        }
    }

    //
    // Friend Class
    //
    static class Animations
    {
        /// <summary>
        /// Animator.StringToHash yields the same values as shortNameHash for these state names.
        /// </summary>
        public static readonly int PlayerMoving = Animator.StringToHash("move");
        public static readonly int PlayerRoll = Animator.StringToHash("roll");
        public static readonly int PlayerAttackStart = Animator.StringToHash("attack_start");
        public static readonly int PlayerAttackStartA = Animator.StringToHash("attack_start_a");
        public static readonly int PlayerAttackStartB = Animator.StringToHash("attack_start_b");
    }
}
