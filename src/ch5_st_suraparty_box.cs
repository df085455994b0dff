/*
 * On every player entry while side5_102X or side5_103Y is at state 2, saving is disabled and the
 * war party dialogue starts.
 */
using UnityEngine;

public class ch5_st_suraparty_box : Trigger
{
	
	bool m_trailBark;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestState("side5_102X") == 2 || Script.quest.getQuestState("side5_103Y") == 2)
            {
                ScriptShadows.disable_save();
                Script.dialogue.startDialogue("dialogue_st_surka_warparty", true, true);   
            }
        }
    }
}
