/// <summary>
/// Shortcut routines that jump story progress forward by forcing quest and quest-helper states.
/// Start turns on caption messages, finishes main1_7 at state 19 and loads a demo level at a named
/// travel point. ch4 finishes the chapter 1 to 3 main quests and one side quest without messages.
/// kirifreech2 sets the ch2kiri helper flags and finishes main2_12 and main2_11. The methods share
/// no state, and each can be called on its own.
/// </summary>
public class cheat
{
    /// <summary>
    /// Captions are enabled before the quest is finished, and main1_7 here uses the message-showing
    /// call, unlike the NoMessage calls in the other two methods.
    /// </summary>
    public void Start ()
    {
        GuiScreenCaption.Instance.messagesEnabled = true;
        Script.quest.setQuestFinished ("main1_7", 19);
        ScriptShadows.load_level ("ch4_fallen_eagle_pass_demo", "oca_travelpoint_crypts_flag", true);
    }

    public void ch4 ()
    {
        // Each call passes a quest id and the state to finish it at. For example, main0_1 ends at
        // state 21 and main1_1 at state 6.
        Script.quest.setQuestFinishedNoMessage ("main0_1", 21);

        Script.quest.setQuestFinishedNoMessage ("main1_1", 6);
        Script.quest.setQuestFinishedNoMessage ("main1_2", 8);
        Script.quest.setQuestFinishedNoMessage ("main1_3", 7);
        // main1_4B is finished only when the evia_meta player is enabled. Otherwise that quest is
        // left as it was.
        if (ScriptShadows.is_enabled_player ("evia_meta")) {
            Script.quest.setQuestFinishedNoMessage ("main1_4B", 6);
        }
        Script.quest.setQuestFinishedNoMessage ("main1_6", 3);
        Script.quest.setQuestFinishedNoMessage ("main1_7", 4);
        Script.quest.setQuestFinishedNoMessage ("main1_8", 3);

        Script.quest.setQuestFinishedNoMessage ("main2_1", 8);
        Script.quest.setQuestFinishedNoMessage ("main2_2", 3);
        Script.quest.setQuestFinishedNoMessage ("main2_3", 3);
        Script.quest.setQuestFinishedNoMessage ("main2_7", 3);
        // main2_8 is the one quest in this list that is set to state 4 through
        // setQuestStateNoMessage rather than finished.
        Script.quest.setQuestStateNoMessage ("main2_8", 4);
        Script.quest.setQuestFinishedNoMessage ("main2_9", 4);
        Script.quest.setQuestFinishedNoMessage ("main2_10", 6);

        Script.quest.setQuestFinishedNoMessage ("main3_1", 3);
        Script.quest.setQuestFinishedNoMessage ("main3_4", 8);
        Script.quest.setQuestFinishedNoMessage ("main3_5", 3);
        Script.quest.setQuestFinishedNoMessage ("main3_8", 11);
        Script.quest.setQuestFinishedNoMessage ("main3_9", 7);
        Script.quest.setQuestFinishedNoMessage ("main3_12", 3);
        Script.quest.setQuestFinishedNoMessage ("main3_13", 10);
        Script.quest.setQuestFinishedNoMessage ("main3_14", 6);
        Script.quest.setQuestFinishedNoMessage ("main3_15", 3);

        Script.quest.setQuestFinishedNoMessage ("side_chant_3_103", 7);

    }
    public void kirifreech2 ()
    {
        // The value written depends on the current player: Kalig gives 2, eria 3, archer 4 and
        // Zaar 5. Any other player leaves ch2kirisave_character unchanged.
        if (ScriptShadows.is_player ("Kalig")) {
            Script.quest.setQuestHelperState ("ch2kirisave_character", 2);
        } else if (ScriptShadows.is_player ("eria")) {
            Script.quest.setQuestHelperState ("ch2kirisave_character", 3);
        } else if (ScriptShadows.is_player ("archer")) {
            Script.quest.setQuestHelperState ("ch2kirisave_character", 4);
        } else if (ScriptShadows.is_player ("Zaar")) {
            Script.quest.setQuestHelperState ("ch2kirisave_character", 5);
        }

        // These helper flags are set the same way whichever player is active.
        Script.quest.setQuestHelperState ("ch2_kiri_maishet", 3);
        Script.quest.setQuestHelperState ("ch2kirimercy", 2);
        Script.quest.setQuestHelperState ("ch2kiricaptured", 2);
        Script.quest.setQuestHelperState ("ch2kiriteleport", 2);
        Script.quest.setQuestHelperState ("ch2_kiri_teleporthet", 2);
        Script.quest.setQuestHelperState ("ataka_kirihomehelp", 2);
        Script.quest.setQuestHelperState ("ch3kirihome", 2);

        // main2_12 is finished before main2_11, in that order.
        Script.quest.setQuestFinishedNoMessage ("main2_12", 11);
        Script.quest.setQuestFinishedNoMessage ("main2_11", 4);
    }
}
