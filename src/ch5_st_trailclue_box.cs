/*
 * Plays one trail-clue bark pair and moves side5_102X or side5_103Y to state 5 when that quest is
 * between states 2 and 4 inclusive. The single flag lets each trigger do this once.
 */
using UnityEngine;

public class ch5_st_trailclue_box : Trigger
{
	
	bool m_trailBark;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            // For example, state 3 passes both checks and becomes 5, while state 1 or 5 fails and
            // falls through to the side5_103Y check.
            if (!m_trailBark && Script.quest.getQuestState("side5_102X") <= 4 && Script.quest.getQuestState("side5_102X") > 1)
            {
                m_trailBark = true;
                Script.showBark(Game.player, 12344, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12345, 2, priority:VoiceoverManager.Priority.High);
                Script.quest.setQuestState("side5_102X", 5);
            }
            else
            {
                if (!m_trailBark && Script.quest.getQuestState("side5_103Y") <= 4 && Script.quest.getQuestState("side5_103Y") > 1)
                {
                    m_trailBark = true;
                    Script.showBark(Game.player, 12357, 2, priority:VoiceoverManager.Priority.High);  
                    Script.showBark(Game.player, 12358, 2, priority:VoiceoverManager.Priority.High);
                    Script.quest.setQuestState("side5_103Y", 5);
                }
            }
        }
    }
}
