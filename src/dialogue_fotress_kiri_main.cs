/*
 * Drives the conversation with the ch4_kiri actor in the fortress as a chain of static methods,
 * each of which shows one dialogue node and registers the methods that run next. Start reads the
 * main4_8, main4_7, main4_6 and main4_5 quest states and several helper states, then picks the
 * entry node. Later nodes branch again on whether the archer player is enabled and on main4_5.
 * Quest progress is written by the nodes themselves: the three-way choice can move main4_7 to 2,
 * and the Dead path moves it to 7 and hands out rewards. The exit methods end the dialogue and can
 * queue popups or a teleport.
 */
using System;

public static class dialogue_fotress_kiri_main
{
    public static void Start()
    {
        // Both facing calls run before the quest checks, so every branch starts with the player
        // and ch4_kiri turned toward each other.
        Script.actor.actorLookatPlayer("ch4_kiri");
        Script.actor.playerLookatActor("ch4_kiri");
        // The branches are tested top to bottom and only the first match runs. So main4_8 at 12
        // wins over every main4_7 state, and the main4_7_setup helper at 1 wins over main4_7 at 1;
        // reordering them changes which scene a given quest state sees.
        if (Script.quest.getQuestState("main4_8") == 12)
        {
            // The helper at 1 plays the longer Tiberius exchange. It is moved to 2 below, so every
            // later visit with main4_8 still at 12 gets the short closing line in the else branch.
            if (Script.quest.getQuestHelperState("ch4_dial_kiricheck") == 1)
            {
                // Closes main4_6 at 6 only when it is between 2 and 5, the same final value
                // Fall_05 writes; for example 3 becomes finished at 6, while 1 or 6 are left as
                // they are.
                if ((Script.quest.getQuestState("main4_6") > 1) && (Script.quest.getQuestState("main4_6") < 6))
                {
                    Script.quest.setQuestFinished("main4_6", 6);
                }
                // Every node follows the same pattern: point the camera with follow_actor or
                // follow_player, call dialogue_init, then add options whose second argument is the
                // name of the method in this class to run when picked. These names are plain
                // strings, so renaming a method breaks every option that points to it without a
                // compile error.
                ScriptShadows.follow_actor("ch4_kiri");
                ScriptShadows.dialogue_init("#100055", "#14779");
                // The archer check decides which companion's version of the scene plays; the same
                // test recurs in the Fall, Dirty, Think and Dead paths.
                if (ScriptShadows.is_enabled_player("archer"))
                {
                    ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_02");
                }
                else
                {
                    ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_02");
                }
                // Set as soon as this first node is shown, before the rest of the Tiberius chain
                // runs.
                Script.quest.setQuestHelperState("ch4_dial_kiricheck", 2);
            }
            else
            {
                ScriptShadows.follow_actor("ch4_kiri");
                ScriptShadows.dialogue_init("#100055", "#14758");
                ScriptShadows.dialogue_add_question("#111", "End_Out");
            }
        }
        else if (Script.quest.getQuestHelperState("main4_7_setup") == 1)
        {
            // Intro scene while main4_7_setup is 1. The archer path first makes jasker_meta the
            // active player, skipping the switch when it already is, so the following nodes run
            // with that player.
            if (ScriptShadows.is_enabled_player("archer"))
            {
                if (!ScriptShadows.is_player("jasker_meta"))
                {
                    ScriptShadows.switch_to_player("jasker_meta", true);
                }
                ScriptShadows.follow_actor("ch4_kiri");
                ScriptShadows.dialogue_init("#100055", "#14727");
                ScriptShadows.dialogue_add_question("#111", "Start_Jasker_02");
            }
            else
            {
                ScriptShadows.follow_actor("ch4_kiri");
                // main4_5 at 6 picks the A opening, any other value the B opening; both meet again
                // at Start_Carissa_04.
                if (Script.quest.getQuestState("main4_5") == 6)
                {
                    ScriptShadows.dialogue_init("#100055", "#14735");
                    ScriptShadows.dialogue_add_question("#111", "Start_Carissa_A02");
                }
                else
                {
                    ScriptShadows.dialogue_init("#100055", "#14738");
                    ScriptShadows.dialogue_add_question("#111", "Start_Carissa_B02");
                }
            }
        }
        else if (Script.quest.getQuestState("main4_7") == 1)
        {
            // With main4_7 at 1 and the intro done, the three choices are offered directly. Dirty
            // and Think leave main4_7 at 1, so this branch repeats until Fall is chosen.
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14749");
            ScriptShadows.dialogue_add_question("#14750", "Fall_01");
            ScriptShadows.dialogue_add_question("#14751", "Dirty_01");
            ScriptShadows.dialogue_add_question("#14752", "Think_01");
        }
        else if ((Script.quest.getQuestState("main4_7") > 1) && (Script.quest.getQuestState("main4_7") < 6))
        {
            ScriptShadows.follow_actor("ch4_kiri");
            // Unity's integer Random.Range excludes its upper bound, so this yields 1, 2 or 3 with
            // equal chance, and exactly one of the three lines below is used.
            int random_int = UnityEngine.Random.Range(1, 4);
            if (random_int == 1)
            {
                ScriptShadows.dialogue_init("#100055", "#14766");
            }
            else if (random_int == 2)
            {
                ScriptShadows.dialogue_init("#100055", "#14767");
            }
            else if (random_int == 3)
            {
                ScriptShadows.dialogue_init("#100055", "#14768");
            }
            // End_Out_Bark rather than End_Out, so closing this bark can trigger the one-time swap
            // popup.
            ScriptShadows.dialogue_add_question("#111", "End_Out_Bark");
        }
        else if (Script.quest.getQuestState("main4_7") == 6)
        {
            // At main4_7 6 the camera starts on the player. Both Dead chains end in Dead_04, which
            // moves main4_7 to 7, so the next visit takes the main4_7 == 7 branch instead.
            ScriptShadows.follow_player();
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.dialogue_init("#100022", "#14770");
                ScriptShadows.dialogue_add_question("#111", "DeadJasker_02");
            }
            else
            {
                ScriptShadows.dialogue_init("#100043", "#14773");
                ScriptShadows.dialogue_add_question("#111", "DeadCarissa_02");
            }
        }
        else if (Script.quest.getQuestState("main4_7") == 7)
        {
            // Final state: a closing line and an exit, with no further state changes.
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14758");
            ScriptShadows.dialogue_add_question("#111", "End_Out");
        }
    }

    public static void Start_Jasker_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14728");
        ScriptShadows.dialogue_add_question("#111", "Start_Jasker_03");
    }

    public static void Start_Jasker_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14729");
        ScriptShadows.dialogue_add_question("#111", "Start_Jasker_04");
    }

    public static void Start_Jasker_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14730");
        ScriptShadows.dialogue_add_question("#111", "Start_Jasker_05");
    }

    public static void Start_Jasker_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14731");
        ScriptShadows.dialogue_add_question("#14732", "Fall_01");
        ScriptShadows.dialogue_add_question("#14733", "Dirty_01");
        ScriptShadows.dialogue_add_question("#14734", "Think_01");
        // main4_7_setup goes to 2 only after the whole Jasker intro has been shown, so Start no
        // longer takes the setup branch; main4_7 itself is not touched until Fall_05.
        Script.quest.setQuestHelperState("main4_7_setup", 2);
    }

    public static void Start_Carissa_A02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14736");
        ScriptShadows.dialogue_add_question("#111", "Start_Carissa_A03");
    }

    public static void Start_Carissa_A03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14737");
        ScriptShadows.dialogue_add_question("#111", "Start_Carissa_04");
    }

    public static void Start_Carissa_B02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14739");
        ScriptShadows.dialogue_add_question("#111", "Start_Carissa_04");
    }

    public static void Start_Carissa_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14740");
        ScriptShadows.dialogue_add_question("#111", "Start_Carissa_05");
    }

    public static void Start_Carissa_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14741");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_06");
    }

    /// <summary>
    /// Reached from Start_Carissa_05 in this class. With main4_5 at 6 the choices are offered at
    /// once; otherwise two more lines, 07 and 08, come before them.
    /// </summary>
    public static void MainJasker_06()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        if (Script.quest.getQuestState("main4_5") == 6)
        {
            ScriptShadows.dialogue_init("#100055", "#14742");
            ScriptShadows.dialogue_add_question("#14746", "Fall_01");
            ScriptShadows.dialogue_add_question("#14747", "Dirty_01");
            ScriptShadows.dialogue_add_question("#14748", "Think_01");
        }
        else
        {
            ScriptShadows.dialogue_init("#100055", "#14743");
            ScriptShadows.dialogue_add_question("#111", "Start_Carissa_07");
        }
        // Written for both branches, so in the else case the setup helper is already 2 before
        // Start_Carissa_07 and 08 have been shown.
        Script.quest.setQuestHelperState("main4_7_setup", 2);
    }

    public static void Start_Carissa_07()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14744");
        ScriptShadows.dialogue_add_question("#111", "Start_Carissa_08");
    }

    public static void Start_Carissa_08()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14745");
        ScriptShadows.dialogue_add_question("#14746", "Fall_01");
        ScriptShadows.dialogue_add_question("#14747", "Dirty_01");
        ScriptShadows.dialogue_add_question("#14748", "Think_01");
    }

    /// <summary>
    /// Only this opening line differs by companion; the remaining four Fall nodes keep the camera
    /// on ch4_kiri.
    /// </summary>
    public static void Fall_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#14753");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#14754");
        }
        ScriptShadows.dialogue_add_question("#111", "Fall_02");
    }

    public static void Fall_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14755");
        ScriptShadows.dialogue_add_question("#111", "Fall_03");
    }

    public static void Fall_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14756");
        ScriptShadows.dialogue_add_question("#111", "Fall_04");
    }

    public static void Fall_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14757");
        ScriptShadows.dialogue_add_question("#111", "Fall_05");
    }

    public static void Fall_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14758");
        ScriptShadows.dialogue_add_question("#111", "End_Out");
        // Choosing Fall is what advances the quest: main4_6 is finished at 6 and main4_7 set to 2,
        // which sends later visits to the random bark branch. Both writes happen while this node
        // is shown, after its option has been registered.
        Script.quest.setQuestFinished("main4_6", 6);
        Script.quest.setQuestState("main4_7", 2);
    }

    public static void Dirty_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#14759");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#14760");
        }
        ScriptShadows.dialogue_add_question("#111", "Dirty_02");
    }

    public static void Dirty_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14761");
        ScriptShadows.dialogue_add_question("#111", "Dirty_03");
    }

    public static void Dirty_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14762");
        ScriptShadows.dialogue_add_question("#111", "End_Out");
        // The refusal only records the ch4refusekiri helper and leaves main4_7 unchanged, so the
        // choice is offered again on the next visit.
        Script.quest.setQuestHelperState("ch4refusekiri", 2);
    }

    public static void Think_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#14763");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#14764");
        }
        ScriptShadows.dialogue_add_question("#111", "Think_02");
    }

    public static void Think_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14765");
        // Think writes no state at all, so it can be picked again on any later visit.
        ScriptShadows.dialogue_add_question("#111", "End_Out");
    }

    public static void DeadJasker_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14771");
        ScriptShadows.dialogue_add_question("#111", "DeadJasker_03");
    }

    public static void DeadJasker_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14772");
        ScriptShadows.dialogue_add_question("#111", "Dead_04");
    }

    public static void DeadCarissa_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14774");
        ScriptShadows.dialogue_add_question("#111", "Dead_04");
    }

    public static void Dead_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14775");
        ScriptShadows.dialogue_add_question("#111", "Dead_05");
        // Rewards are granted while this node is shown: main4_7 finished at 7, 150000 experience,
        // the ch4kiriseal helper set to 2, and one special_protectorseal removed. Because main4_7
        // leaves 6 here, Start no longer routes into the Dead path.
        Script.quest.setQuestFinished("main4_7", 7);
        ScriptShadows.add_exp(150000UL);
        Script.quest.setQuestHelperState("ch4kiriseal", 2);
        ScriptShadows.remove_item("special_protectorseal", 1);
    }

    public static void Dead_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        // Only the spoken line differs on main4_5; both cases continue to Dead_06.
        if (Script.quest.getQuestState("main4_5") == 6)
        {
            ScriptShadows.dialogue_init("#100055", "#14776");
        }
        else
        {
            ScriptShadows.dialogue_init("#100055", "#14777");
        }
        ScriptShadows.dialogue_add_question("#111", "Dead_06");
    }

    public static void Dead_06()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14778");
        // The single option leads to End_Out_Darius instead of End_Out. The two helper states and
        // the special_soul_darius item are given while this line is shown, before that option is
        // picked.
        ScriptShadows.dialogue_add_question("#21001", "End_Out_Darius");
        Script.quest.setQuestHelperState("ch4cyrenefortress", 2);
        Script.quest.setQuestHelperState("ch4_darius_introavalaible", 2);
        ScriptShadows.add_item("special_soul_darius", string.Empty, null, false);
    }

    /// <summary>
    /// The Jasker and Carissa Tiberius chains each run six nodes. Each ends by setting
    /// ch4kirifurious to 2 at its last node.
    /// </summary>
    public static void TiberiusJasker_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14780");
        ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_03");
    }

    public static void TiberiusJasker_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14782");
        ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_04");
    }

    public static void TiberiusJasker_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14784");
        ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_05");
    }

    public static void TiberiusJasker_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14786");
        ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_06");
    }

    public static void TiberiusJasker_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14788");
        ScriptShadows.dialogue_add_question("#111", "TiberiusJasker_07");
    }

    public static void TiberiusJasker_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#14790");
        ScriptShadows.dialogue_add_question("#111", "End_Out");
        Script.quest.setQuestHelperState("ch4kirifurious", 2);
    }

    public static void TiberiusCarissa_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14781");
        ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_03");
    }

    public static void TiberiusCarissa_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14783");
        ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_04");
    }

    public static void TiberiusCarissa_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14785");
        ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_05");
    }

    public static void TiberiusCarissa_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14787");
        ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_06");
    }

    public static void TiberiusCarissa_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14789");
        ScriptShadows.dialogue_add_question("#111", "TiberiusCarissa_07");
    }

    public static void TiberiusCarissa_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14791");
        ScriptShadows.dialogue_add_question("#111", "End_Out");
        Script.quest.setQuestHelperState("ch4kirifurious", 2);
    }

    /// <summary>
    /// Same as End_Out; both only close the dialogue.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }

    public static void End_Out()
    {
        Script.dialogue.endDialogue(true);
    }

    public static void End_Out_Bark()
    {
        Script.dialogue.endDialogue(true);
        // Both helpers must match: ch4swaptotiberius at 2 and ch4_fortress_swapbark still at 1.
        // Setting swapbark to 2 before the popup makes it play only once.
        if ((Script.quest.getQuestHelperState("ch4swaptotiberius") == 2) && (Script.quest.getQuestHelperState("ch4_fortress_swapbark") == 1))
        {
            Script.quest.setQuestHelperState("ch4_fortress_swapbark", 2);
            // The value returned by add_player_popup is cast to float and used as the wait, so
            // BarkCarissa's 3-second popup follows the first one. wait names the class and method
            // as strings, so both must be kept in step with any rename.
            ScriptShadows.wait((float) ScriptShadows.add_player_popup("#12503", 2f, VoiceoverManager.Priority.High, null, true), "dialogue_fotress_kiri_main", "BarkCarissa");
        }
    }

    public static void End_Out_Darius()
    {
        Script.dialogue.endDialogue(true);
        // Controls are disabled before the fade so the player cannot act during the transition.
        // DariusSoulEat, which runs next, teleports the player and re-enables saving.
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
        // The 1.1 s delay is just longer than the 1 s values passed to Fade, so the teleport
        // happens after that span rather than during it.
        Script.CallWithDelay(1.1f, DariusSoulEat);
    }

    public static void DariusSoulEat()
    {
        ScriptShadows.teleport_player("ch4_fef_cutscene_player");
        ScriptShadows.enable_save();
    }

    public static void BarkCarissa()
    {
        ScriptShadows.add_player_popup("#14769", 3f, VoiceoverManager.Priority.High, null, true);
    }
}
