/*
 * Shows one bark the first time the player enters. Which bark plays depends on whether falon_meta
 * is learned. m_entered is a plain field, so it is not kept across reloads.
 */
using UnityEngine;

public class ch5_rsm_ic_gate_barkbox : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.showBark(Game.player, 12337, 2f, false, false,
                    VoiceoverManager.Priority.High, null, true, true);
            }
            else
            {
                Script.showBark(Game.player, 12338, 2f, false, false,
                    VoiceoverManager.Priority.High, null, true, true);
            }
        }
    }
}
