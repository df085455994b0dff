/*
 * Plays a one-time player bark when the player enters after ht_zaardead has reached 2;
 * ht_barkbox01 moves from 1 to 2 so the trigger fires once. The popup depends on which character
 * is active. Only for archer does a chain follow: Bark02 after 2.5 seconds, then Bark03 another
 * 2.5 seconds later.
 */
using UnityEngine;

public class ch2_nc_barkbox01 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_zaardead")==2 && Script.quest.getQuestHelperState("ht_barkbox01")==1)
        {
            if (ScriptShadows.is_player("Kalig"))
            {
                ScriptShadows.add_player_popup("#4315", 2.0f, VoiceoverManager.Priority.High);
            }
            if (ScriptShadows.is_player("eria"))
            {
                ScriptShadows.add_player_popup("#4316", 2.0f, VoiceoverManager.Priority.High);
            }
            if (ScriptShadows.is_player("archer"))
            {
                ScriptShadows.add_player_popup("#4317", 2.0f, VoiceoverManager.Priority.High);
                // Each popup lasts 2 seconds, so the 2.5-second delay leaves half a second between
                // lines.
                Script.CallWithDelay(2.5f, Bark02);
            }
            Script.quest.setQuestHelperState("ht_barkbox01",2);
        }        
    }

    public static void Bark02()
    {
        ScriptShadows.add_player_popup("#4318", 2.0f, VoiceoverManager.Priority.High);
        Script.CallWithDelay(2.5f, Bark03);
    }

    public static void Bark03()
    {
        ScriptShadows.add_player_popup("#4319", 2.0f, VoiceoverManager.Priority.High);
    }
}
