/*
 * Shows one popup over nomad_warrior_bark02 the first time the player enters; m_entered belongs to
 * this instance, not to quest state.
 */
using UnityEngine;

public class ch2_nc_barkbox05 : Trigger
{
    private bool m_entered = false;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered=true;
            ScriptShadows.add_actor_popup("nomad_warrior_bark02", "#4624", 2.0f);
        }
    }
}
