/*
 * Raises the pawn's desummoned event when the animator leaves this state.
 */
using UnityEngine;

public sealed class ai_desummon : ai_base
{
    public ai_desummon()
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn.OnDesummonedEvent();
    }
}
