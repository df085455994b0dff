/*
 * When the player enters while side5_101 is below 6, this turns off saving, leaves the dream world
 * if the player is in it, and starts the shadowhand dialogue; the quest itself is not changed
 * here.
 */
using UnityEngine;

public class ch5_it5_shadowhand_start_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("side5_101") < 6) {
            ScriptShadows.disable_save();
            if (ScriptShadows.is_dreamworld() == true) {
                ScriptShadows.switch_to_live_real();
            }
            Script.dialogue.startDialogue("dialogue_it5_shadowhand", true, true);
        }
    }
}
