/// <summary>
/// Drives the travel menu shown at a cenotaph and the jump from it to another map. Start opens the
/// menu with a travel option and an End option. Travel then lists one destination for each quest
/// helper that equals 2, skipping the destination whose number matches cenotaph_check. Each
/// destination method hides the menu and runs the TravelToMap coroutine, which fades the player
/// out, sets the cenotaph_travel helper and loads the chosen map at a named spawn helper. Heal and
/// Revive act on the party and reopen Start after a delay, and End closes the dialogue.
/// </summary>
public static class dialogue_cenotaph
{
    static bool m_showMarker = false;

    /// <summary>
    /// Returns true when the quest's current state equals any entry of possibleStates, reading the
    /// state afresh on each pass; an empty array gives false. For example, with main1_2 at state 4
    /// and states {2,3,4,5,6,7}, the third pass returns true, while state 1 or 8 runs the loop out
    /// and returns false.
    /// </summary>
    static bool CanShowmarker(string quest, int[] possibleStates)
    {
        for (int i = 0; i < possibleStates.Length; i++)
        {
            if (Script.quest.getQuestState(quest) == possibleStates[i])
            {
                return true;
            }
        }
        return false;
    }
    public static void Start()
    {
        ScriptShadows.show_dialogue();
        // The second argument of each add_question call below matches the name of a method in this
        // class: Travel for the destination list, End to close.
        ScriptShadows.dialogue_init("#100029", "#2007");

        //Travel
        ScriptShadows.dialogue_add_question("#2239", "Travel");
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    public static void Travel()
    {
        // A cenotaph_check of 16 takes a separate path and the destination list is not built. The
        // only way on is Cenotaph16 when cenotaph_damaged is 2; otherwise a different speaker and
        // text are shown with End alone.
        if (Script.quest.getQuestHelperState("cenotaph_check") == 16)
        {
            if (Script.quest.getQuestHelperState("cenotaph_damaged") == 2)
            {
                ScriptShadows.show_dialogue();
                ScriptShadows.dialogue_init("#100029", "#2000");
                ScriptShadows.dialogue_add_question("#205", "Cenotaph16");
                ScriptShadows.dialogue_add_question("#21001", "End");
            }
            else
            {
                ScriptShadows.show_dialogue();
                ScriptShadows.dialogue_init("#100006", "#2006");
                ScriptShadows.dialogue_add_question("#21001", "End");
            }
        }
        else
        {
            // Each block below follows one pattern. Nothing is added when cenotaph_check equals
            // that destination's number; otherwise the option is added only when that
            // destination's helper is exactly 2. Options are added in block order, with End last.
            ScriptShadows.dialogue_init("#100029", "#2000");
            //SACRED TOMBS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 1)
            {
                //already here. player should know.
            }
            else if (Script.quest.getQuestHelperState("cenotaph_sacred") == 2)
            {
                // This overload takes a text id, a method name and an int. In most blocks the int
                // equals the cenotaph_check value tested just above, as 1 here, 4 for OUTLANDS and
                // 15 for OUTLANDS 2.
                ScriptShadows.dialogue_add_question_cenotaph("#200", "Cenotaph01", 1);
            }
            //HOUSE CELLAR
            if (Script.quest.getQuestHelperState("cenotaph_check") == 2)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_thole_house") == 2 && Game.demo_mode != Game.GAME_MODE.MILESTONE1)
            {
                // The condition above withholds this option in the MILESTONE1 demo mode. This
                // overload takes two bools instead of an int; the first is true only while main1_2
                // is in one of states 2 to 7.
                ScriptShadows.dialogue_add_question_cenotaph("#201", "Cenotaph02", CanShowmarker("main1_2", new int[] { 2, 3, 4, 5, 6, 7 }), false);
            }
            //THOLE
            if (Script.quest.getQuestHelperState("cenotaph_check") == 13)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_thole") == 2)
            {
                // The marker flag is true if any of the four quests is in one of its listed
                // states, and || stops at the first match. Example: main1_3 at 3 fails its list
                // {2,4,5,6}, main1_4A at 5 matches, and main1_4B and main1_4C are not read.
                bool showMarker = CanShowmarker("main1_3", new int[] { 2, 4, 5, 6 }) || CanShowmarker("main1_4A", new int[] { 2, 3, 4, 5, 6, 7, 8, 9 }) || CanShowmarker("main1_4B", new int[] { 2, 3, 4, 5 }) || CanShowmarker("main1_4C", new int[] { 2, 3, 4, 7 });
                ScriptShadows.dialogue_add_question_cenotaph("#202", "Cenotaph13", showMarker, false);
            }
            //BURIAL GROUNDS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 29)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_burial_ground") == 2)
            {
                // Passes 29, matching the cenotaph_check value tested above; Cenotaph29 loads
                // ch1_burial_grounds.
                ScriptShadows.dialogue_add_question_cenotaph("#254", "Cenotaph29", 29);
            }
            //CRYPTS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 3)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_catacombs") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#203", "Cenotaph03", 13);
            }
            //LOWER CRYPTS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 12)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_lowcatacombs") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#204", "Cenotaph12", 12);
            }
            //OUTLANDS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 4)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_outlands") == 2)
            {
                // OUTLANDS and OUTLANDS 2 lead to Cenotaph04 and Cenotaph15, which load the same
                // map, ch2_outlands, at different spawn helpers.
                ScriptShadows.dialogue_add_question_cenotaph("#201206", "Cenotaph04", 4);
            }
            //OUTLANDS 2
            if (Script.quest.getQuestHelperState("cenotaph_check") == 15)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_outlands2") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#207", "Cenotaph15", 15);
            }
            //OASIS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 5)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_oasis") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#208", "Cenotaph05", 5);
            }
            //BROKEN SPEAR PASS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 17)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_brokenspear") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#211", "Cenotaph17", 17);
            }
            //BORDER
            if (Script.quest.getQuestHelperState("cenotaph_check") == 6)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_border") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#209", "Cenotaph06", 6);
            }
            //WILDS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 7)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_wilds") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#210", "Cenotaph07", 7);
            }
            //DURATYR
            if (Script.quest.getQuestHelperState("cenotaph_check") == 8)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_duratyr") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#212", "Cenotaph08", 8);
            }
            //ZIGGURAT
            if (Script.quest.getQuestHelperState("cenotaph_check") == 18)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_ziggurat") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#213", "Cenotaph18", 18);
            }
            //HERMIT
            if (Script.quest.getQuestHelperState("cenotaph_check") == 19)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_hermit") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#214", "Cenotaph19", 19);
            }
            //FALLEN EAGLE
            if (Script.quest.getQuestHelperState("cenotaph_check") == 20)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_fallen") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#249", "Cenotaph20", 20);
            }
            //KYALLISAR
            if (Script.quest.getQuestHelperState("cenotaph_check") == 9)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_kyallisar") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#252", "Cenotaph09", 9);
            }
            //SEWERS 1
            if (Script.quest.getQuestHelperState("cenotaph_check") == 21)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_sewers1") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#250", "Cenotaph21", 21);
            }
            //SEWERS 2
            if (Script.quest.getQuestHelperState("cenotaph_check") == 22)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_sewers2") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#251", "Cenotaph22", 22);
            }
            //WASTES
            if (Script.quest.getQuestHelperState("cenotaph_check") == 10)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_wastes") == 2)
            {
                // This block and the next both add an option with text #201200 leading to
                // Cenotaph23, differing only in the number passed (10 here, 31 there). When both
                // helpers are 2, both calls run.
                ScriptShadows.dialogue_add_question_cenotaph("#201200", "Cenotaph23", 10);
            }
            if (Script.quest.getQuestHelperState("cenotaph_check") == 31)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_wastes_north") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#201200", "Cenotaph23", 31);
            }
            //ICE CAVERNS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 24)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_icecaverns") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#201204", "Cenotaph24", 24);
            }
            //ORACLE
            if (Script.quest.getQuestHelperState("cenotaph_check") == 25)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_oracle") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#201205", "Cenotaph25", 25);
            }
            //BASTION
            if (Script.quest.getQuestHelperState("cenotaph_check") == 26)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_bastion") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#201201", "Cenotaph26", 26);
            }
            //SURA MOUNTAINS
            if (Script.quest.getQuestHelperState("cenotaph_check") == 27)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_sura_mountains") == 2)
            {
                // SURA MOUNTAINS and SURA CAMP lead to Cenotaph27 and Cenotaph28, which load
                // ch5_red_smoke_mountain at different spawn helpers.
                ScriptShadows.dialogue_add_question_cenotaph("#201202", "Cenotaph27", 27);
            }
            //SURA CAMP
            if (Script.quest.getQuestHelperState("cenotaph_check") == 28)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_sura_camp") == 2)
            {
                ScriptShadows.dialogue_add_question_cenotaph("#201203", "Cenotaph28", 28);
            }
            //FALLEN EAGLE FEF
            if (Script.quest.getQuestHelperState("cenotaph_check") == 30)
            {
                //already here
            }
            else if (Script.quest.getQuestHelperState("cenotaph_fallen_fef") == 2)
            {
                // FALLEN EAGLE FEF and FALLEN EAGLE lead to Cenotaph30 and Cenotaph20, and both of
                // those pick their map from currentchapter.
                ScriptShadows.dialogue_add_question_cenotaph("#201207", "Cenotaph30", 30);
            }


            // End is added after every destination, so it is offered even when no helper equals 2
            // and nothing else was added.
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    /// <summary>
    /// Every destination method runs the same three steps: it enables the dreamswitch, hides the
    /// dialogue and starts TravelToMap with a map name and a spawn helper. The dialogue is only
    /// hidden here; TravelToMap ends it after the fade, just before the level load.
    /// </summary>
    public static void Cenotaph01()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_sacred_tombs", "dd_travelpoint_flag_cenostart"));
    }

    public static void Cenotaph02()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_house_cellar", "ht_inter_travel_ceno_flag"));
    }

    public static void Cenotaph03()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_crypts", "ch1_c_cenotaph_flag"));
    }

    public static void Cenotaph04()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch2_outlands", "ch1_cenotaph_flag"));
    }

    public static void Cenotaph12()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_lower_crypts", "ch1_lc_cenotaph_flag"));
    }

    public static void Cenotaph13()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_thole", "flaght_travel_ceno_flag"));
    }

    public static void Cenotaph14()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("lair", "lair_ceno_flag"));
    }



    public static void Cenotaph15()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch2_outlands", "ch1_cenotaph2_flag"));
    }

    public static void Cenotaph16()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch2_nomads_camp", "ch2_nc_cenotaph_flag"));
    }

    public static void Cenotaph05()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch2_oasis", "ch2_o_cenotaph_flag"));
    }

    public static void Cenotaph17()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch2_broken_spear_pass", "ch2_bsp_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph06()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch3_border_camp", "ch3_bc_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph07()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch3_taymurian_wilds2", "ch3_tw2_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph08()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch3_duratyr", "ch3_dur_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph18()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph19()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch3_hermits_cavern", "ch3_hc_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph20()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        // In chapter 6 the _des variant of the map is loaded instead, and the same spawn helper is
        // passed in both cases.
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            Game.DoCoroutine(TravelToMap("ch4_fallen_eagle_pass", "ch4_fep_travelpoint_cenotaph_flag"));
        }
        else
        {
            Game.DoCoroutine(TravelToMap("ch6_fallen_eagle_pass_des", "ch4_fep_travelpoint_cenotaph_flag"));
        }
    }

    public static void Cenotaph09()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        // Uses the same chapter 6 switch as Cenotaph20, here between the two lower Kyallisar maps.
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            Game.DoCoroutine(TravelToMap("ch4_lower_kyallisar", "ch4_lk_travelpoint_cenotaph_flag"));
        }
        else
        {
            Game.DoCoroutine(TravelToMap("ch6_lower_kyallisar_des", "ch4_lk_travelpoint_cenotaph_flag"));
        }
    }

    public static void Cenotaph21()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch4_sewers", "ch4_sew_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph22()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch4_sewers2", "ch4_sew2_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph23()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_wastes", "ch5_sw_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph24()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_ice_caverns", "ch5_ic_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph25()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_oracle", "ch5_oracle_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph26()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_border_defences", "ch5_border_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph27()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_cenotaph_mountains_flag"));
    }

    public static void Cenotaph28()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_cenotaph_camp_flag"));
    }

    public static void Cenotaph29()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TravelToMap("ch1_burial_grounds", "bg_travelpoint_cenotaph_flag"));
    }

    public static void Cenotaph30()
    {
        ScriptShadows.enable_dreamswitch(true);
        Script.dialogue.hideDialogue();
        // Loads the same maps as Cenotaph20, but at the ch4_fef spawn helper instead of ch4_fep.
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            Game.DoCoroutine(TravelToMap("ch4_fallen_eagle_pass", "ch4_fef_travelpoint_cenotaph_flag"));
        }
        else
        {
            Game.DoCoroutine(TravelToMap("ch6_fallen_eagle_pass_des", "ch4_fef_travelpoint_cenotaph_flag"));
        }
    }

    /// <summary>
    /// Runs through Game.DoCoroutine. From start to load_level it takes about 1.8 seconds: 0.3
    /// before the fade and 1.5 after it begins.
    /// </summary>
    public static System.Collections.IEnumerator TravelToMap(string mapName, string spawnHelper)
    {
        //fade out
        yield return new UnityEngine.WaitForSeconds(0.3f);
        // The leave effect is spawned only when one is assigned on the game instance; travel goes
        // on without it.
        if (Game.Instance.onCenotaphTravelLeave)
        {
            FX.Spawn(Game.Instance.onCenotaphTravelLeave, Game.player.transform, false, true);
        }
        // The fade is given 1 second and the wait below is 1.5, so the fade has time to finish
        // before the dialogue ends and the level loads.
        Game.player.FadeOut(1f);
        // cenotaph_travel is set to 2 before load_level is called.
        Script.quest.setQuestHelperState("cenotaph_travel", 2);
        yield return new UnityEngine.WaitForSeconds(1.5f);
        // Ends the dialogue that the destination method only hid.
        Script.dialogue.endDialogue(true);
        ScriptShadows.load_level(mapName, spawnHelper, true);
    }
    /// <summary>
    /// Hides the menu and heals the party, then calls Start again after a delay of 1 to rebuild the
    /// cenotaph menu.
    /// </summary>
    public static void Heal()
    {
        Script.dialogue.hideDialogue();
        ScriptShadows.heal_players();
        Script.CallWithDelay(1, Start);
    }
    public static void Revive()
    {
        Script.dialogue.hideDialogue();
        ScriptShadows.revive_players(false);
        // As in TravelToMap, the restore effect is spawned only when one is assigned, and the
        // revive and the reopening of Start happen either way.
        if (Game.Instance.onCenotaphRestore)
        {
            FX.Spawn(Game.Instance.onCenotaphRestore, Game.player.transform, false, true);
        }
        Script.CallWithDelay(1, Start);
    }
    /// <summary>
    /// Closes the dialogue. Start, Travel and the cenotaph_check 16 branch offer it as their
    /// closing option.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
