/// <summary>
/// Drives a branching conversation with the actor "ch1_ht_morphew". Start either plays a one-time
/// introduction chosen by a player check, or opens with one of three random lines and builds a menu
/// of topics from quest and helper states. Each option's second argument matches the name of a
/// method here, and that method runs when the option is picked. Every topic chain ends by offering
/// "Start" again, so the menu is rebuilt from the states the chain just changed; most chains set a
/// state on their last step that keeps their own option from matching again. Shop, Junk and End
/// close the dialogue instead.
/// </summary>
public static class dialogue_morphew
{
    public static void Start()
    {
        // Throughout this class, lines opened after follow_actor("ch1_ht_morphew") use "#100044"
        // as the first argument, while those opened after follow_player use the first argument
        // belonging to the current player.
        ScriptShadows.follow_actor("ch1_ht_morphew");
        // The intro runs only while this helper is 1. The helper is set to 2 at the end of this
        // branch, as soon as the intro menu is built and before any option is picked, so any later
        // call to Start takes the else branch.
        if (Script.quest.getQuestHelperState("dialogue_morphew_intro") == 1)
        {
            ScriptShadows.dialogue_init("#100044", "#3900");
            // The three player checks are independent ifs, not else-ifs. Each intro chain ends in
            // a method that builds the full topic menu itself instead of returning to Start.
            if (ScriptShadows.is_player("Kalig"))
            {
                ScriptShadows.dialogue_add_question("#111", "IntroKalig01");
            }
            if (ScriptShadows.is_player("eria"))
            {
                ScriptShadows.dialogue_add_question("#111", "IntroEria01");
            }
            if (ScriptShadows.is_player("archer"))
            {
                ScriptShadows.dialogue_add_question("#111", "IntroJasker01");
            }
            Script.quest.setQuestHelperState("dialogue_morphew_intro", 2);
        }
        else
        {
            // Only the results 1, 2 and 3 are matched, and each opens the dialogue with a
            // different second argument. The same pattern picks the farewell popup in
            // morphew_close02.
            int greetingIndex = ScriptShadows.random(1, 3);
            if (greetingIndex == 1)
            {
                ScriptShadows.dialogue_init("#100044", "#3910");
            }
            if (greetingIndex == 2)
            {
                ScriptShadows.dialogue_init("#100044", "#3911");
            }
            if (greetingIndex == 3)
            {
                ScriptShadows.dialogue_init("#100044", "#3912");
            }
            // State 1 offers the tariff chain. Tariffs05 moves the state to 2, so this option
            // appears only until that chain has been heard once.
            if (Script.quest.getQuestState("tariff_side1_108") == 1)
            {
                ScriptShadows.dialogue_add_question("#4007", "Tariffs01");
            }
            // State 9 offers either the payment chain or the failure chain, depending on current
            // gold. The test is "more than 59", which means at least the 60 that TariffsDone02
            // spends: with 60 gold the player gets TariffsDone01, and with 59 gets TariffsLose01.
            // Gold is checked when the menu is built, not when TariffsDone02 later takes it.
            if (Script.quest.getQuestState("tariff_side1_108") == 9)
            {
                if (ScriptShadows.get_gold() > 59u)
                {
                    ScriptShadows.dialogue_add_question("#4008", "TariffsDone01");
                }
                else
                {
                    ScriptShadows.dialogue_add_question("#4009", "TariffsLose01");
                }
            }
            if (Script.quest.getQuestHelperState("ch1_morphew_siege") == 1)
            {
                // The siege topic shows for ishkai_side1_109 states below 3 or above 7, except 9.
                // Traced: 2 shows it, 3 to 7 hide it, 8 shows it, 9 hides it and 10 shows it.
                // MorSiege04 sets the helper to 2, which hides the option afterwards whatever the
                // quest state.
                if (Script.quest.getQuestState("ishkai_side1_109") < 3 || Script.quest.getQuestState("ishkai_side1_109") > 7)
                {
                    if (Script.quest.getQuestState("ishkai_side1_109") != 9)
                    {
                        ScriptShadows.dialogue_add_question("#4099", "MorSiege01");
                    }
                }
            }
            // This needs both helper 1 and a quest state of exactly 3. MorBodies03 sets the quest
            // to 4 and the helper to 2, so neither condition holds after that chain.
            if (Script.quest.getQuestHelperState("ch1_morphew_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 3)
            {
                ScriptShadows.dialogue_add_question("#4121", "MorBodies01");
            }
            // Each of these two topics needs its own helper at 1 plus a second helper at 2. This
            // class changes only the first helper, setting it to 2 on the chain's last step.
            if (Script.quest.getQuestHelperState("ch1_morphew_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
            {
                ScriptShadows.dialogue_add_question("#4122", "MorTholeSura01");
            }
            if (Script.quest.getQuestHelperState("ch1_morphew_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
            {
                ScriptShadows.dialogue_add_question("#4124", "MorKench01");
            }
            // Shop and End are always added, and they come last. Junk is inserted between them
            // only when the player has junk, so the order stays Shop, Junk, End.
            ScriptShadows.dialogue_add_question("#3916", "Shop");
            // The option is added only when Game.player evaluates true and reports junk items.
            // Unlike the other options, it goes through Script.dialogue.addDialogueQuestion with a
            // numeric first argument and an appended label. The format yields " (T: V)", where T
            // is text 2129 and V is the sell value for "morphew"; for example, a value of 35 gives
            // " (T: 35)".
            if (Game.player && Game.player.HasJunkItems())
            {
                Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("morphew")), false);
            }
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    /// <summary>
    /// This is the first of two steps in the "Kalig" intro. Its single continue option leads to
    /// IntroKalig02.
    /// </summary>
    public static void IntroKalig01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#3901");
        ScriptShadows.dialogue_add_question("#111", "IntroKalig02");
    }

    /// <summary>
    /// Ends the "Kalig" intro by building the topic menu itself. The conditions match Start's else
    /// branch except that there is no random greeting and no branch for tariff state 9. A topic
    /// added to Start must also be added here, in IntroEria03 and in IntroJasker04 if it should
    /// appear right after an intro.
    /// </summary>
    public static void IntroKalig02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#3902");
        if (Script.quest.getQuestState("tariff_side1_108") == 1)
        {
            ScriptShadows.dialogue_add_question("#4007", "Tariffs01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_siege") == 1)
        {
            if (Script.quest.getQuestState("ishkai_side1_109") < 3 || Script.quest.getQuestState("ishkai_side1_109") > 7)
            {
                if (Script.quest.getQuestState("ishkai_side1_109") != 9)
                {
                    ScriptShadows.dialogue_add_question("#4099", "MorSiege01");
                }
            }
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 3)
        {
            ScriptShadows.dialogue_add_question("#4121", "MorBodies01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
        {
            ScriptShadows.dialogue_add_question("#4122", "MorTholeSura01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
        {
            ScriptShadows.dialogue_add_question("#4124", "MorKench01");
        }
        ScriptShadows.dialogue_add_question("#3916", "Shop");
        if (Game.player && Game.player.HasJunkItems())
        {
            Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("morphew")), false);
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    /// <summary>
    /// The "eria" intro runs over three steps, IntroEria01 to IntroEria03, alternating between
    /// follow_player and follow_actor.
    /// </summary>
    public static void IntroEria01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#3903");
        ScriptShadows.dialogue_add_question("#111", "IntroEria02");
    }

    public static void IntroEria02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#3904");
        ScriptShadows.dialogue_add_question("#111", "IntroEria03");
    }

    /// <summary>
    /// Builds the same topic list as IntroKalig02, but the dialogue is opened with the player-side
    /// first argument "#100001" instead of "#100044".
    /// </summary>
    public static void IntroEria03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#3905");
        if (Script.quest.getQuestState("tariff_side1_108") == 1)
        {
            ScriptShadows.dialogue_add_question("#4007", "Tariffs01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_siege") == 1)
        {
            if (Script.quest.getQuestState("ishkai_side1_109") < 3 || Script.quest.getQuestState("ishkai_side1_109") > 7)
            {
                if (Script.quest.getQuestState("ishkai_side1_109") != 9)
                {
                    ScriptShadows.dialogue_add_question("#4099", "MorSiege01");
                }
            }
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 3)
        {
            ScriptShadows.dialogue_add_question("#4121", "MorBodies01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
        {
            ScriptShadows.dialogue_add_question("#4122", "MorTholeSura01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
        {
            ScriptShadows.dialogue_add_question("#4124", "MorKench01");
        }
        ScriptShadows.dialogue_add_question("#3916", "Shop");
        if (Game.player && Game.player.HasJunkItems())
        {
            Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("morphew")), false);
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    /// <summary>
    /// The "archer" intro runs over four steps. IntroJasker02 and IntroJasker03 both follow the
    /// actor, so two actor lines come in a row.
    /// </summary>
    public static void IntroJasker01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#3906");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker02");
    }

    public static void IntroJasker02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#3907");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker03");
    }

    public static void IntroJasker03()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#3908");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker04");
    }

    /// <summary>
    /// Builds the same topic list as IntroKalig02, with the intro's closing line opened with
    /// "#100022".
    /// </summary>
    public static void IntroJasker04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#3909");
        if (Script.quest.getQuestState("tariff_side1_108") == 1)
        {
            ScriptShadows.dialogue_add_question("#4007", "Tariffs01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_siege") == 1)
        {
            if (Script.quest.getQuestState("ishkai_side1_109") < 3 || Script.quest.getQuestState("ishkai_side1_109") > 7)
            {
                if (Script.quest.getQuestState("ishkai_side1_109") != 9)
                {
                    ScriptShadows.dialogue_add_question("#4099", "MorSiege01");
                }
            }
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 3)
        {
            ScriptShadows.dialogue_add_question("#4121", "MorBodies01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
        {
            ScriptShadows.dialogue_add_question("#4122", "MorTholeSura01");
        }
        if (Script.quest.getQuestHelperState("ch1_morphew_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
        {
            ScriptShadows.dialogue_add_question("#4124", "MorKench01");
        }
        ScriptShadows.dialogue_add_question("#3916", "Shop");
        if (Game.player && Game.player.HasJunkItems())
        {
            Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("morphew")), false);
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    /// <summary>
    /// Opens the tariff chain with a line chosen by player. Each following step has a single
    /// continue option, running through to Tariffs05.
    /// </summary>
    public static void Tariffs01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4033");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4034");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4035");
        }
        ScriptShadows.dialogue_add_question("#111", "Tariffs02");
    }

    public static void Tariffs02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4036");
        ScriptShadows.dialogue_add_question("#111", "Tariffs03");
    }

    public static void Tariffs03()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4037");
        ScriptShadows.dialogue_add_question("#111", "Tariffs04");
    }

    public static void Tariffs04()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4038");
        ScriptShadows.dialogue_add_question("#111", "Tariffs05");
    }

    /// <summary>
    /// The quest moves from 1 to 2 here, after the continue option to Start has been queued but
    /// before it is picked. Because the state changes first, the rebuilt menu no longer offers
    /// Tariffs01.
    /// </summary>
    public static void Tariffs05()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4039");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestState("tariff_side1_108", 2);
    }
    /// <summary>
    /// This is reached only from the tariff state 9 branch, and only when gold was above 59 as the
    /// menu was built.
    /// </summary>
    public static void TariffsDone01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4056");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4057");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4058");
        }
        ScriptShadows.dialogue_add_question("#111", "TariffsDone02");
    }

    /// <summary>
    /// Completes the tariff quest in this step: setQuestFinished with 10, 50 experience, and a
    /// payment of 60 gold. All of these apply when this line is shown, before the player moves on
    /// to TariffsDone03.
    /// </summary>
    public static void TariffsDone02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4059");
        ScriptShadows.dialogue_add_question("#111", "TariffsDone03");
        Script.quest.setQuestFinished("tariff_side1_108", 10);
        ScriptShadows.add_exp(50u);
        ScriptShadows.spend_gold(60u);
    }

    public static void TariffsDone03()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4068");
        ScriptShadows.dialogue_add_question("#111", "TariffsDone04");
    }

    public static void TariffsDone04()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4069");
        ScriptShadows.dialogue_add_question("#111", "TariffsDone05");
    }

    /// <summary>
    /// TariffsDone03 to TariffsDone05 contain actor lines only, and the last of them returns to
    /// Start.
    /// </summary>
    public static void TariffsDone05()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4086");
        ScriptShadows.dialogue_add_question("#111", "Start");
    }
    /// <summary>
    /// Each player takes a different path. "Kalig" skips TariffsLose02 and goes straight to
    /// TariffsLose03, while "eria" and "archer" pass through TariffsLose02 first.
    /// </summary>
    public static void TariffsLose01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4087");
            ScriptShadows.dialogue_add_question("#111", "TariffsLose03");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4088");
            ScriptShadows.dialogue_add_question("#111", "TariffsLose02");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4089");
            ScriptShadows.dialogue_add_question("#111", "TariffsLose02");
        }
    }
    /// <summary>
    /// Has dialogue_init calls only for "eria" and "archer", which are the two players
    /// TariffsLose01 sends here.
    /// </summary>
    public static void TariffsLose02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100044", "#4093");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100044", "#4094");
        }
        ScriptShadows.dialogue_add_question("#111", "TariffsLose03");
    }

    public static void TariffsLose03()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4095");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4096");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4097");
        }
        ScriptShadows.dialogue_add_question("#111", "TariffsLose04");
    }

    /// <summary>
    /// Marks the tariff quest failed with 10 and raises greed. Both happen before Start rebuilds
    /// the menu.
    /// </summary>
    public static void TariffsLose04()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4098");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestFailed("tariff_side1_108", 10);
        Script.karma.increaseGreed();
    }
    /// <summary>
    /// The siege chain is one player line followed by three actor lines, ending in MorSiege04.
    /// </summary>
    public static void MorSiege01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4125");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4126");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4127");
        }
        ScriptShadows.dialogue_add_question("#111", "MorSiege02");
    }

    /// <summary>
    /// A single if/else: "Kalig" gets "#4128" and every other player gets "#4129".
    /// </summary>
    public static void MorSiege02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100044", "#4128");
        }
        else
        {
            ScriptShadows.dialogue_init("#100044", "#4129");
        }
        ScriptShadows.dialogue_add_question("#111", "MorSiege03");
    }

    public static void MorSiege03()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4155");
        ScriptShadows.dialogue_add_question("#111", "MorSiege04");
    }

    /// <summary>
    /// Sets ishkai_side1_109 to 2, which is still in the range where MorSiege01 would show, so it
    /// is the helper set to 2 that hides the option. This step also enables interaction on
    /// "ht_travelpoint_merchguild".
    /// </summary>
    public static void MorSiege04()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4156");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestState("ishkai_side1_109", 2);
        Script.quest.setQuestHelperState("ch1_morphew_siege", 2);
        ScriptShadows.enable_interaction("ht_travelpoint_merchguild");
    }

    public static void MorBodies01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4157");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4158");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4159");
        }
        ScriptShadows.dialogue_add_question("#111", "MorBodies02");
    }

    public static void MorBodies02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4195");
        ScriptShadows.dialogue_add_question("#111", "MorBodies03");
    }

    /// <summary>
    /// Moves ishkai_side1_109 from 3 to 4. The value 4 lies in the 3 to 7 range, which also keeps
    /// the siege topic hidden.
    /// </summary>
    public static void MorBodies03()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4196");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestState("ishkai_side1_109", 4);
        Script.quest.setQuestHelperState("ch1_morphew_bodies", 2);
    }
    public static void MorTholeSura01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4197");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4198");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4199");
        }
        ScriptShadows.dialogue_add_question("#111", "MorTholeSura02");
    }

    /// <summary>
    /// Closes the TholeSura topic by setting its helper to 2, leaving the ch1tholesura helper as it
    /// was.
    /// </summary>
    public static void MorTholeSura02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4238");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("ch1_morphew_tholesura", 2);
    }
    public static void MorKench01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#4239");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#4240");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#4241");
        }
        ScriptShadows.dialogue_add_question("#111", "MorKench02");
    }

    /// <summary>
    /// The Kench chain mirrors the TholeSura chain: one player line, one actor line, then its
    /// helper is set to 2 and the chain returns to Start.
    /// </summary>
    public static void MorKench02()
    {
        ScriptShadows.follow_actor("ch1_ht_morphew");
        ScriptShadows.dialogue_init("#100044", "#4238");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("ch1_morphew_kench", 2);
    }
    /// <summary>
    /// Closes the dialogue with endDialogue(true) first, then starts the shop keyed "morphew" for
    /// actor "ch1_ht_morphew". The same "morphew" key is used for the junk sell value and the junk
    /// sale.
    /// </summary>
    public static void Shop()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.start_shop("morphew", "ch1_ht_morphew");
    }

    /// <summary>
    /// Sells the junk items for "morphew" and then closes the dialogue. Unlike End, it schedules no
    /// farewell popup.
    /// </summary>
    public static void Junk()
    {
        Script.shop.sellJunkItems("morphew");
        Script.dialogue.endDialogue(true);
    }
    /// <summary>
    /// Closes the dialogue, then schedules morphew_close02 on this class after 1f. The class and
    /// method are passed as strings, so renaming either one breaks the call.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.wait(1f, "dialogue_morphew", "morphew_close02");
    }
    /// <summary>
    /// Shows one of three random popup lines over the actor for 2f. As with the greeting, only the
    /// results 1 to 3 produce a popup.
    /// </summary>
    public static void morphew_close02()
    {
        int farewellIndex = ScriptShadows.random(1, 3);
        if (farewellIndex == 1)
        {
            ScriptShadows.add_actor_popup("ch1_ht_morphew", "#3913", 2f);
        }
        if (farewellIndex == 2)
        {
            ScriptShadows.add_actor_popup("ch1_ht_morphew", "#3914", 2f);
        }
        if (farewellIndex == 3)
        {
            ScriptShadows.add_actor_popup("ch1_ht_morphew", "#3915", 2f);
        }
    }
}
