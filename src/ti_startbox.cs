/*
 * Entering raises quest "heirloom_side1_103" to 3 if it is lower, and never lowers it.
 */
using UnityEngine;

public class ti_startbox : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("heirloom_side1_103") < 3)
        {
            Script.quest.setQuestState("heirloom_side1_103", 3);
        }
    }
}
