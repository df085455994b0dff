/*
 * Randomizes a poison fruit's idle each time its idle state is entered. The controller is looked
 * up among the animator's parents and reused once found.
 */
using UnityEngine;

public class fruit_idle : StateMachineBehaviour
{
    private poison_fruit_controller m_controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (m_controller == null)
            m_controller = animator.gameObject.GetComponentInParent<poison_fruit_controller>();

        if (m_controller)
        {
            m_controller.RandomizeIdle();
        }
    }
}
