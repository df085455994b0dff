/*
 * Autosaves when a player-tagged collider first enters; m_saved stops every later entry from
 * saving again.
 */
using UnityEngine;

public class ch4_fep_autosavebox : Trigger
{
    private bool m_saved = false;
	
	public void OnTriggerEnter (Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (!m_saved)
            {
                m_saved = true;
                Script.autosave();
            }
        }
    }
}
