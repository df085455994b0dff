/*
 * Animator state hook that drives knockback movement. Entry initializes the knockback data through
 * the controller, and each update advances it until the controller reports completion; it then
 * either ends the knockback or triggers a fall, depending on the knockback type.
 */
using UnityEngine;

public sealed class player_knockback : StateMachineBehaviour
{		
    PlayerController m_pawn;
    /// <summary>
    /// Created once per behaviour instance and passed by ref, so the controller can update this
    /// field in place on each entry and update.
    /// </summary>
    PawnController.NavMeshKnockbackData m_data = new PawnController.NavMeshKnockbackData ();
	
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn = animator.GetComponent <PlayerController> ();
        m_pawn._InitializeNavMeshKnockback (ref m_data);
    }
	
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash != stateInfo.shortNameHash) {
            return;
        }

        animator.speed = 1f;

        if (m_pawn.isKnockback) {
            // process knockback movement
            if (m_pawn._ProcessNavMeshKnockback (ref m_data)) {
                switch (m_pawn._knockbackConfig.type) {

                case RPGActor.KnockbackType.NavMesh:
                case RPGActor.KnockbackType.Physical:
                    m_pawn.ResetAnimatorTrigger ("hit");
                    m_pawn.ResetAnimatorTrigger ("fall");
                    m_pawn.isKnockback = false;
                    m_pawn.SetAnimatorBool ("in_knockback", m_pawn.isKnockback);
                    break;

                case RPGActor.KnockbackType.NavMeshFalling:
                    m_pawn.SetAnimatorTrigger ("fall");
                    break;	
                }
            }
        }
    }
    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
