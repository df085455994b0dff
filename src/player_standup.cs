/*
 * Animator state hook for getting up: entry clears the hit trigger, and exit clears isKnockback on
 * the controller cached at entry.
 */
using UnityEngine;

public sealed class player_standup : StateMachineBehaviour
{
    PlayerController m_pawn;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        m_pawn = animator.GetComponent<PlayerController>();
        m_pawn.ResetAnimatorTrigger ("hit");
    }
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_pawn.isKnockback = false;
	}
}
