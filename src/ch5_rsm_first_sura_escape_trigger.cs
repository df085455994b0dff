/*
 * Ends the first sura encounter early when the player walks out. This requires the start helper to
 * be 2 and fewer than four kills. It plays the same dialogue or barks as the fourth death in
 * ch5_rsm_first_sura.
 */
using UnityEngine;

public class ch5_rsm_first_sura_escape_trigger : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestHelperState("ch5_rsm_first_sura_start") == 2 && Script.quest.getQuestHelperState("ch5_rsm_first_sura_counter") < 4)
        {
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.dialogue.startDialogue("dialogue_rsm_first_sura_after", true);
            }
            else
            {
                Script.showBark(Game.player, 12339, 2f, false, false,
                    VoiceoverManager.Priority.High, null, true, true);
                if (ScriptShadows.is_learned_player("jasker_meta"))
                {
                    Script.showBark(Game.player, 12298, 2f, false, false,
                        VoiceoverManager.Priority.High, null, true, true);
                }
            }

            m_entered = true;
            // The counter is pinned to 4, which also blocks this trigger on later entries. A kill
            // after this raises it to 5, so the ==4 check in ch5_rsm_first_sura does not fire
            // again.
            Script.quest.setQuestHelperState("ch5_rsm_first_sura_counter", 4);
        }
    }
}
