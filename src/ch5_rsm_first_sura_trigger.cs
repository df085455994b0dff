/*
 * Starts the first sura dialogue on the first player entry. When falon_meta is learned, it starts
 * only while main4_12Y is below 3. m_entered is set only when the dialogue starts, so a blocked
 * entry is checked again next time.
 */
using UnityEngine;

public class ch5_rsm_first_sura_trigger : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                if (Script.quest.getQuestState("main4_12Y") < 3)
                {
                    m_entered = true;
                    Script.dialogue.startDialogue("dialogue_rsm_first_sura", true);
                }
            }
            else
            {
                m_entered = true;
                Script.dialogue.startDialogue("dialogue_rsm_first_sura", true);
            }
        }
    }
}
