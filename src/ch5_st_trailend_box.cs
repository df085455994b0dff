/*
 * Player-only trigger that, on the first entry while side quest side5_102X or side5_103Y is at
 * state 3, plays two player barks and moves that quest to state 4. The first quest takes priority:
 * when both are at 3, only side5_102X advances.
 */
using UnityEngine;

public class ch5_st_trailend_box : Trigger
{
    private bool m_trailBark = false;

	public void OnTriggerEnter (Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (!m_trailBark && Script.quest.getQuestState("side5_102X") == 3)
            {
                // Set in either branch, so each instance advances at most one of the two quests,
                // even if the other reaches state 3 later.
                m_trailBark = true;

                Script.showBark(Game.player, 12342, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.showBark(Game.player, 12343, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.quest.setQuestState("side5_102X", 4);
            }
            else if (!m_trailBark && Script.quest.getQuestState("side5_103Y") == 3)
            {
                m_trailBark = true;

                Script.showBark(Game.player, 12355, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.showBark(Game.player, 12356, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.quest.setQuestState("side5_103Y", 4);
            }
        }
    }
}
