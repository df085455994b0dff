/*
 * Starts the shadowhand dialogue on each player entry while quest side5_101 is below state 9.
 */
using UnityEngine;

public class ch5_it6_shadowhand_start_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestState("side5_101") < 9)
            {
                Script.dialogue.startDialogue("dialogue_it6_shadowhand");
            }
        }
    }
}
