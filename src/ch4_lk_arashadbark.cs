/*
 * Starts the dialogue_lowkya_arashadintro dialogue the first time the player enters this trigger.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_lk_arashadbark : Trigger
{
    /// <summary>
    /// Set on the first entry, so later entries into this instance do nothing.
    /// </summary>
    private bool m_entered = false;

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;

            ScriptShadows.start_dialogue("dialogue_lowkya_arashadintro", true);
        }
    }
}
