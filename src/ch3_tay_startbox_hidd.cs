/*
 * Starts the hidden fortress intro each time the player enters while ch3hiddenfortress is 1. In
 * the dream world it first sets ch3hiddenfortress_barlicka to 2.
 */
using UnityEngine;

public class ch3_tay_startbox_hidd : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch3hiddenfortress") == 1)
        {
            if (ScriptShadows.is_dreamworld())
            {
                Script.quest.setQuestHelperState("ch3hiddenfortress_barlicka", 2);
            }
            ScriptShadows.start_dialogue("dialogue_hiddenfortress_intro", true);
        }
    }
}
