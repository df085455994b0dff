/*
 * Shows '#4620' once, when ht_zaardead is 2 and ht_barkbox04 is still 1, then sets ht_barkbox04 to
 * 2. Bark02 runs 2.5 seconds later and adds a popup for each enabled character among Kalig, eria
 * and archer.
 */
using UnityEngine;

public class ch2_nc_barkbox04 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_zaardead")==2 && Script.quest.getQuestHelperState("ht_barkbox04")==1)
        {
            ScriptShadows.add_player_popup("#4620", 2.0f, VoiceoverManager.Priority.High);
            Script.CallWithDelay(2.5f, Bark02);
            Script.quest.setQuestHelperState("ht_barkbox04",2);
        }
    }

    public static void Bark02()
    {
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#4621", 2.0f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#4622", 2.0f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#4623", 2.0f, VoiceoverManager.Priority.High);
        }
    }
}
