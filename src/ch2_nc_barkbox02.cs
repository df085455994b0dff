/*
 * Runs a timed series of barks once, when ht_zaardead is 2 and ht_barkbox02 is 1, then sets
 * ht_barkbox02 to 2 so it does not repeat. OnTriggerEnter shows the first popup and chains Bark02,
 * Bark03 and Bark04 in 2.5-second steps, so Bark04 runs 7.5 seconds after entry. Bark02 and Bark04
 * add one popup for each enabled character, and Bark05 follows only when Kalig is enabled.
 */
using UnityEngine;

public class ch2_nc_barkbox02 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_zaardead")==2 && Script.quest.getQuestHelperState("ht_barkbox02")==1)
        {
            ScriptShadows.add_player_popup("#4610", 2.0f, VoiceoverManager.Priority.High);
            Script.CallWithDelay(2.5f, Bark02);
            Script.quest.setQuestHelperState("ht_barkbox02",2);
        }
    }

    public static void Bark02()
    {
        // These checks are independent, so each enabled character among the three adds its own
        // popup.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#4611", 2.0f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#4612", 2.0f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#4613", 2.0f, VoiceoverManager.Priority.High);
        }
        Script.CallWithDelay(2.5f, Bark03);
    }

    public static void Bark03()
    {
        ScriptShadows.add_player_popup("#4614", 2.0f, VoiceoverManager.Priority.High);
        Script.CallWithDelay(2.5f, Bark04);
    }

    public static void Bark04()
    {
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#4615", 2.0f, VoiceoverManager.Priority.High);
            // Bark05 is scheduled only inside the Kalig block, so without Kalig the chain ends
            // here.
            Script.CallWithDelay(2.5f, Bark05);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#4617", 2.0f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#4618", 2.0f, VoiceoverManager.Priority.High);
        }
    }

    public static void Bark05()
    {
        ScriptShadows.add_player_popup("#4616", 2.0f, VoiceoverManager.Priority.High);
    }
}
