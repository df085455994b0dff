/*
 * When a player enters with "eria" enabled, shows two popups 3 s apart, the first 3 s after entry.
 * Between them, quest "main1_5B" is lifted to at least 8.
 */
using UnityEngine;

public class ch2_it3_startbox : Trigger
{
    /// <summary>
    /// Fires when the player enters while eria is enabled.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && ScriptShadows.is_enabled_player("eria"))
        {
            Script.CallWithDelay(3f, Bark01);
        }
    }

    public static void Bark01()
    {
        ScriptShadows.add_player_popup("#10803", 3f);
        // The quest is only raised, so a player already past stage 8 keeps that stage.
        if (Script.quest.getQuestState("main1_5B") < 8)
        {
            Script.quest.setQuestState("main1_5B", 8);
        }
        Script.CallWithDelay(3f, Bark02);
    }

    public static void Bark02()
    {
        ScriptShadows.add_player_popup("#10804", 3f);
    }
}
