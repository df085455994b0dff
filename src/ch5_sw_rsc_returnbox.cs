/*
 * When the player enters while main5_4X is 9 and main5_2X is below 5, shows popup #13018 and sets
 * main5_2X to 5, which stops it from repeating.
 */
using UnityEngine;

public class ch5_sw_rsc_returnbox : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestState("main5_4X") == 9 && Script.quest.getQuestState("main5_2X") < 5)
            {
                ScriptShadows.add_player_popup("#13018", 2f, VoiceoverManager.Priority.High, null, true);
                Script.quest.setQuestState("main5_2X", 5);
            }
        }
    }
}
