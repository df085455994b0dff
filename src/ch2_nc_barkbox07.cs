/*
 * Shows a 2-second player popup once, when ht_zaardead is 2 and ht_barkbox07 is 1; setting
 * ht_barkbox07 to 2 prevents repeats.
 */
using UnityEngine;

public class ch2_nc_barkbox07 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_zaardead")==2 && Script.quest.getQuestHelperState("ht_barkbox07")==1)
        {
            ScriptShadows.add_player_popup("#4626", 2.0f, VoiceoverManager.Priority.High);
            Script.quest.setQuestHelperState("ht_barkbox07",2);
        }
    }
}
