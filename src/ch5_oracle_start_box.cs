/*
 * Shows popup #12800 the first time the player enters this trigger; later entries do nothing.
 */
using UnityEngine;

public class ch5_oracle_start_box : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            ScriptShadows.add_player_popup("#12800");
        }
    }
}
