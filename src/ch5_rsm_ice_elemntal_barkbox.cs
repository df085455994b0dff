/*
 * The first time the player enters, this trigger shows a single bark; m_entered blocks repeats
 * only within this instance.
 */
using UnityEngine;

public class ch5_rsm_ice_elemntal_barkbox : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            Script.showBark(Game.player, 12267, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }
}
