/*
 * Creates all four lever-room obstacles the first time a player enters. The lever scripts then
 * remove and restore them one cage at a time. m_entered keeps later entries from creating them
 * again.
 */
using UnityEngine;

public class ch2_ka_lever_startbox : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            ScriptShadows.create_obstacle("ch2_ka_leverroom_kolizia01");
            ScriptShadows.create_obstacle("ch2_ka_leverroom_kolizia02");
            ScriptShadows.create_obstacle("ch2_ka_leverroom_kolizia03");
            ScriptShadows.create_obstacle("ch2_ka_leverroom_kolizia04");
        }
    }
}
