/*
 * On the first player entry while main5_4X is below 5, this trigger sets the quest to 5, locks the
 * travel point and plays a bark one second later; raising the quest state keeps it from repeating.
 */
using UnityEngine;

public class ch5_rsc_start_box : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("main5_4X") < 5)
        {
            Script.quest.setQuestState("main5_4X", 5);
            Script.obj.makeInteractable("ch5_rsc_travelpoint_sw", false);
            Script.CallWithDelay(1.0f, Bark);
        }
    }

    public static void Bark()
    {
        ScriptShadows.add_player_popup ("#13016", 2f, VoiceoverManager.Priority.High);
    }
}
