/*
 * Animator state hook for rolling. It times the roll, sets rollImmunity for the first 0.3 seconds,
 * moves the player each frame and lets roll input steer it slightly. It ends the roll itself once
 * the elapsed time passes the clip length, and on exit restores agent priority and calls
 * OnRollEnd.
 */
using UnityEngine;

public sealed class player_roll : StateMachineBehaviour
{
    PlayerController m_player;
    UnityEngine.AI.NavMeshAgent m_agent;

    float rollTime;
    /// <summary>
    /// Seconds from state entry during which rollImmunity is set.
    /// </summary>
    const float rollImmunityTime = 0.3f;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_player = animator.GetComponent<PlayerController> ();
        m_agent = m_player.agent;

        m_player.ResetAnimatorTrigger ("roll_interrupt");

        m_player.isKnockback = false;
        m_player.isMoving = false;
        m_player.isCasting = false;
        m_player.jumpAttack = false;

        rollTime = 0f;
    }

    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (Game.Instance.paused) {
			return;
		}

        animator.speed = UnityUtils.GetAnimatorSpeed (m_player.moveAnimationSpeedFactor);

        // automatic roll interrupt
        if (animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash == stateInfo.shortNameHash) {
            // Checked only once this state is current, so a roll that outlasts its clip is
            // interrupted.
            float clipLength = animator.GetCurrentAnimatorStateInfo(layerIndex).length;

            if (rollTime > clipLength) {
                m_player.RollInterrupt ();
                return;
            }
        }

        // Recomputed every frame and true only while rollTime is under 0.3; e.g. frames at 0.1 and
        // 0.25 are immune, and a frame at 0.31 is not.
        m_player.rollImmunity = false;
        rollTime += Time.deltaTime;

        if (rollTime < rollImmunityTime) {
            m_player.rollImmunity = true;
        }

        // Unity treats a lower value as more important, so during the roll this agent outranks
        // agents at 51, the value restored on exit.
        m_agent.avoidancePriority = 50;
        m_player.isMoving = false;

        // Run
        m_player.Move (1.5f * m_player.rollMultiplier, true, true, true);

        Vector3 controlDirection = new Vector3(VInput.Roll.X, 0, VInput.Roll.Y);
        // magSqr holds the plain magnitude, so input under 0.5 is ignored.
        float magSqr = controlDirection.magnitude;

        if (magSqr > 0.5f)
        {
            Vector3 direction = Vector3.ProjectOnPlane(controlDirection, Vector3.up);
            Vector3 forward = Vector3.ProjectOnPlane(m_player.transform.forward, Vector3.up);

            float angleBetween = Vector3.Angle(direction, forward) % 360;

            // Only input within 20 degrees of the current facing steers the roll; larger turns are
            // ignored.
            if (angleBetween < 20) {
                m_player.controlDirection = controlDirection;
                m_player.FaceControlDirection();
            }
        }
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_agent.avoidancePriority = 51;
        m_player.isMoving = false;
        m_player.rollImmunity = false;
        m_player.OnRollEnd ();
    }
}
