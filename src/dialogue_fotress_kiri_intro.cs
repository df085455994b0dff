/// <summary>
/// Runs Kiri's fortress intro. Start first closes and blocks the Kiri door, then shows up to four
/// opening lines (#14700 to #14703) chosen from quest and helper states. After that it branches by
/// the current player into one of five short exchanges. Every exchange joins at Main_01, which may
/// show the greed and charity lines before Main_04 and Main_05. End closes the dialogue, moves
/// quests main4_6 and ch4_fortress_intro forward, and enables or disables map players depending on
/// who was learned or saved earlier. Last of all it turns saving back on.
/// </summary>
public static class dialogue_fotress_kiri_intro
{
    public static void Start()
    {
        // The door is made interactable, its collision obstacle is created and its helper is set
        // to 1, all before any dialogue runs. Both door halves are also set to close, so this runs
        // whichever branch follows.
        ScriptShadows.enable_interaction("ch4_fef_kiridoor");
        ScriptShadows.create_obstacle("ch4_fef_kiridoor_kolizia");

        Script.quest.setQuestHelperState("ch4_kiri_door", 1);

        Script.playHelperAnimation("left_kiri_door", "close");
        Script.playHelperAnimation("right_kiri_door", "close");

        // The four opening lines form a chain: #14700 (greed), then #14701 (captured), then #14702
        // (main4_5 at 6), then #14703. Start shows the first line whose condition holds and routes
        // to the next one that applies. For example, with greed 2, captured 1 and main4_5 at 6, it
        // shows #14700, then Start_03 shows #14702, then Start_04 shows #14703.
        if (Script.quest.getQuestHelperState("ch2kirigreed") == 2)
        {
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14700");

            // The next hop skips Start_02 or Start_03 when its own condition fails. Those methods
            // do not recheck the condition that led to them.
            if (Script.quest.getQuestHelperState("ch3kiricaptured") == 2)
            {
                ScriptShadows.dialogue_add_question("#111", "Start_02");
            }
            else if (Script.quest.getQuestState("main4_5") == 6)
            {
                ScriptShadows.dialogue_add_question("#111", "Start_03");
            }
            else
            {
                ScriptShadows.dialogue_add_question("#111", "Start_04");
            }
        }
        else if (Script.quest.getQuestHelperState("ch3kiricaptured") == 2)
        {
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14701");

            if (Script.quest.getQuestState("main4_5") == 6)
            {
                ScriptShadows.dialogue_add_question("#111", "Start_03");
            }
            else
            {
                ScriptShadows.dialogue_add_question("#111", "Start_04");
            }
        }
        else if (Script.quest.getQuestState("main4_5") == 6)
        {
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14702");
            ScriptShadows.dialogue_add_question("#111", "Start_04");
        }
        else
        {
            // No earlier condition holds, so only #14703 is shown and the character branch is
            // chosen at once, the same way Start_04 chooses it.
            ScriptShadows.follow_actor("ch4_kiri");
            ScriptShadows.dialogue_init("#100055", "#14703");

            // The players are tested in order: archer, Kalig, eria, Zaar. Any other player falls
            // back to the Carissa exchange.
            if (ScriptShadows.is_player("archer"))
            {
                ScriptShadows.dialogue_add_question("#111", "MainJasker_01");
            }
            else if (ScriptShadows.is_player("Kalig"))
            {
                ScriptShadows.dialogue_add_question("#111", "MainKalig_01");
            }
            else if (ScriptShadows.is_player("eria"))
            {
                ScriptShadows.dialogue_add_question("#111", "MainEvia_01");
            }
            else if (ScriptShadows.is_player("Zaar"))
            {
                // Zaar also gets the Carissa exchange when helper ch3kirihateszaar is 2. Any other
                // value gives the Zaar exchange.
                if (Script.quest.getQuestHelperState("ch3kirihateszaar") == 2)
                {
                    ScriptShadows.dialogue_add_question("#111", "MainCarissa_01");
                }
                else
                {
                    ScriptShadows.dialogue_add_question("#111", "MainZaar_01");
                }
            }
            else
            {
                ScriptShadows.dialogue_add_question("#111", "MainCarissa_01");
            }
        }
    }

    /* ---------------------- */

    public static void Start_02()
    {
        // Start_02 is reached only when ch3kiricaptured is 2, so it goes straight to the main4_5
        // check.
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14701");

        if (Script.quest.getQuestState("main4_5") == 6)
        {
            ScriptShadows.dialogue_add_question("#111", "Start_03");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Start_04");
        }
    }

    public static void Start_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14702");
        ScriptShadows.dialogue_add_question("#111", "Start_04");
    }

    /// <summary>
    /// This repeats Start's final branch so that every opening path picks the character exchange
    /// the same way.
    /// </summary>
    public static void Start_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init("#100055", "#14703");

        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_add_question("#111", "MainJasker_01");
        }
        else if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_add_question("#111", "MainKalig_01");
        }
        else if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_add_question("#111", "MainEvia_01");
        }
        else if (ScriptShadows.is_player("Zaar"))
        {
            if (Script.quest.getQuestHelperState("ch3kirihateszaar") == 2)
            {
                ScriptShadows.dialogue_add_question("#111", "MainCarissa_01");
            }
            else
            {
                ScriptShadows.dialogue_add_question("#111", "MainZaar_01");
            }
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "MainCarissa_01");
        }
    }

    /* ---------------------- */

    // jasker

    public static void MainJasker_01()
    {
        // In these exchanges the camera follows the player on the player's line and follows
        // ch4_kiri on each #100055 line.
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#14704");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_02");
    }

    public static void MainJasker_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14705");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_03");
    }

    public static void MainJasker_03()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#14706");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_04");
    }

    public static void MainJasker_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14707");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_05");
    }

    public static void MainJasker_05()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#14708");
        ScriptShadows.dialogue_add_question("#111", "MainJasker_06");
    }

    public static void MainJasker_06()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14709");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    /* ---------------------- */

    // kalig

    public static void MainKalig_01()
    {
        // The Kalig, Evia and Zaar exchanges each have one player line followed by two Kiri lines
        // before they join Main_01.
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100027", "#14710");
        ScriptShadows.dialogue_add_question("#111", "MainKalig_02");
    }

    public static void MainKalig_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14711");
        ScriptShadows.dialogue_add_question("#111", "MainKalig_03");
    }

    public static void MainKalig_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14712");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    /* ---------------------- */

    // evia

    public static void MainEvia_01()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14713");
        ScriptShadows.dialogue_add_question("#111", "MainEvia_02");
    }

    public static void MainEvia_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14714");
        ScriptShadows.dialogue_add_question("#111", "MainEvia_03");
    }

    public static void MainEvia_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14715");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    /* ---------------------- */

    // zaar

    public static void MainZaar_01()
    {
        // The Zaar exchange uses speaker id #100049 for its player line, and the Carissa exchange
        // uses #100043.
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#12500");
        ScriptShadows.dialogue_add_question("#111", "MainZaar_02");
    }

    public static void MainZaar_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14716");
        ScriptShadows.dialogue_add_question("#111", "MainZaar_03");
    }

    public static void MainZaar_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14717");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    /* ---------------------- */

    // carissa

    public static void MainCarissa_01()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14718");
        ScriptShadows.dialogue_add_question("#111", "MainCarissa_02");
    }

    public static void MainCarissa_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14719");
        ScriptShadows.dialogue_add_question("#111", "MainCarissa_03");
    }

    public static void MainCarissa_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14720");
        ScriptShadows.dialogue_add_question("#111", "MainCarissa_04");
    }

    public static void MainCarissa_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14721");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    /* ---------------------- */

    public static void Main_01()
    {
        // Main_01 shows #14722, then routes by state. Greed 2 goes to Main_02. Otherwise charity 2
        // together with captured 1 goes to Main_03. Anything else goes to Main_04.
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14722");

        if (Script.quest.getQuestHelperState("ch2kirigreed") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "Main_02");
        }
        else if (Script.quest.getQuestHelperState("ch2kiricharity") == 2
              && Script.quest.getQuestHelperState("ch3kiricaptured") == 1)
        {
            ScriptShadows.dialogue_add_question("#111", "Main_03");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Main_04");
        }
    }

    public static void Main_02()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14723");

        // This is the same charity-and-captured test as in Main_01. A greed path can therefore
        // show both the #14723 and #14724 lines.
        if (Script.quest.getQuestHelperState("ch2kiricharity") == 2
         && Script.quest.getQuestHelperState("ch3kiricaptured") == 1)
        {
            ScriptShadows.dialogue_add_question("#111", "Main_03");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Main_04");
        }
    }

    public static void Main_03()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14724");
        ScriptShadows.dialogue_add_question("#111", "Main_04");
    }

    public static void Main_04()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        // Only the text id depends on the player here. The speaker stays #100055, and the step
        // always continues to Main_05.
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100055", "#14725");
        }
        else
        {
            ScriptShadows.dialogue_init("#100055", "#14726");
        }

        ScriptShadows.dialogue_add_question("#111", "Main_05");
    }

    public static void Main_05()
    {
        ScriptShadows.follow_actor("ch4_kiri");

        ScriptShadows.dialogue_init("#100055", "#14792");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);

        // Quest main4_6 is set to state 3 and helper ch4_fortress_intro to 2 once the dialogue has
        // been closed.
        Script.quest.setQuestState("main4_6", 3);
        Script.quest.setQuestHelperState("ch4_fortress_intro", 2);

        //enable kiri saved character
        if (ScriptShadows.is_learned_player("archer"))
        {
            // When archer has been learned, only jasker_meta and carissa_meta end up enabled.
            // Every other listed map player is disabled, whatever the saved-character helper
            // holds.
            ScriptShadows.enable_map_player("jasker_meta");
            ScriptShadows.enable_map_player("carissa_meta");

            ScriptShadows.disable_map_player("kalig_meta");
            ScriptShadows.disable_map_player("evia_meta");

            ScriptShadows.disable_map_player("ishkai_meta");
            ScriptShadows.disable_map_player("ironclad_meta");
            ScriptShadows.disable_map_player("sebekan_meta");
            ScriptShadows.disable_map_player("woodman_meta");
            ScriptShadows.disable_map_player("zaar_meta");

            ScriptShadows.disable_map_player("wasp_meta");
            ScriptShadows.disable_map_player("darius_meta");
            ScriptShadows.disable_map_player("falon_meta");
            ScriptShadows.disable_map_player("shadowhand_meta");
            ScriptShadows.disable_map_player("draconite_meta");
            ScriptShadows.disable_map_player("necromancer_meta");
            ScriptShadows.disable_map_player("chromaton_meta");
        }
        else
        {
            // Otherwise carissa_meta is enabled and jasker_meta and the second group are disabled.
            // The saved-character helper then decides between zaar_meta, kalig_meta and evia_meta.
            ScriptShadows.enable_map_player("carissa_meta");
            ScriptShadows.disable_map_player("jasker_meta");

            ScriptShadows.disable_map_player("ishkai_meta");
            ScriptShadows.disable_map_player("ironclad_meta");
            ScriptShadows.disable_map_player("sebekan_meta");
            ScriptShadows.disable_map_player("woodman_meta");

            ScriptShadows.disable_map_player("wasp_meta");
            ScriptShadows.disable_map_player("darius_meta");
            ScriptShadows.disable_map_player("falon_meta");
            ScriptShadows.disable_map_player("shadowhand_meta");
            ScriptShadows.disable_map_player("draconite_meta");
            ScriptShadows.disable_map_player("necromancer_meta");
            ScriptShadows.disable_map_player("chromaton_meta");

            // Value 2 enables kalig_meta and value 3 enables evia_meta. Value 5 enables zaar_meta
            // only when ch3kirihateszaar is 1, and any unlisted value disables all three.
            switch (Script.quest.getQuestHelperState("ch2kirisave_character"))
            {
                default:
                    ScriptShadows.disable_map_player("zaar_meta");
                    ScriptShadows.disable_map_player("kalig_meta");
                    ScriptShadows.disable_map_player("evia_meta");

                    break;

                case 2:
                    ScriptShadows.enable_map_player("kalig_meta");
                    ScriptShadows.disable_map_player("zaar_meta");
                    ScriptShadows.disable_map_player("evia_meta");

                    break;

                case 3:
                    ScriptShadows.enable_map_player("evia_meta");
                    ScriptShadows.disable_map_player("zaar_meta");
                    ScriptShadows.disable_map_player("kalig_meta");

                    break;

                case 5:
                    // When the value is 5 but ch3kirihateszaar is not 1, none of zaar_meta,
                    // kalig_meta or evia_meta is changed. Each keeps whatever state it already
                    // had.
                    if (Script.quest.getQuestHelperState("ch3kirihateszaar") == 1)
                    {
                        ScriptShadows.enable_map_player("zaar_meta");

                        ScriptShadows.disable_map_player("kalig_meta");
                        ScriptShadows.disable_map_player("evia_meta");
                    }

                    break;
            }
        }

        // Saving is re-enabled on both branches, which reverses the disable_save call made in the
        // shaman boss sequence.
        ScriptShadows.enable_save();
    }
}
