/*
 * When the player enters while main4_3B is below 4, finishes that quest at state 4, grants 500000
 * experience, and one second later disables saving and starts the past Evia dialogue.
 */
using UnityEngine;
using System.Collections;

public class ch5_it6_chamber_of_time_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        // Give only one exp at once.
        if (IsPlayerTag(col) && Script.quest.getQuestState("main4_3B") < 4) {
            // The quest is finished at 4 before anything else, so later entries fail the below-4
            // check and the experience is granted only once.
            Script.quest.setQuestFinished("main4_3B", 4);
            ScriptShadows.add_exp(500000);
            Game.DoCoroutine(startDialogue(1.0f));
        }
    }

    private IEnumerator startDialogue(float delay) {
        yield return new WaitForSeconds(delay);
        ScriptShadows.disable_save();
        Script.dialogue.startDialogue("dialogue_it6_past_evia", true, true);
    }
}
