/*
 * Runs a branching conversation with the ch4_cyrene actor, where each static method shows one step
 * and registers the options that lead to the next one. Start is the hub: its if/else-if chain
 * picks exactly one branch from quest and helper-state values kept in Script.quest, either a
 * forced scene or a menu of topics, each topic added only when its flags match. Each step calls
 * follow_player or follow_actor, then dialogue_init, then dialogue_add_question with the name of a
 * method in this class, or from chapter 6 on dialogue_init_add_question with a method reference.
 * Most topic chains end by moving their dial_cyrene_ flag from FINISHED to IN_PROGRESS and
 * returning to Start, which drops that topic from the menu. End and End_Out are the only steps
 * that close the dialogue.
 */
using UnityEngine;

public class dialogue_kyallisar_cyrene
{
    // INTRODUCTION
    // ------------
    public static void Start()
    {
        //SOLAR ERUPTION
        if (Script.quest.getQuestHelperState("ch4cyrenefortress") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4cyrenekiri") == QuestState.FINISHED)
        {
            // This is the first test in the if/else-if chain, so when both flags match, this scene
            // wins over the arrest scene, the introduction and the topic menu.
            ScriptShadows.follow_actor("ch4_cyrene");
            ScriptShadows.dialogue_init("#100091", "#14014");
            // Only one continuation is offered here and no leave option, so the player goes
            // through FortressIntro_01 to FortressIntro_03, which hands control back to Start.
            ScriptShadows.dialogue_add_question("#111", "FortressIntro_01");
            // Moving ch4cyrenekiri from FINISHED to IN_PROGRESS makes this branch's test false on
            // the next call to Start, so the scene plays once; that same IN_PROGRESS value is what
            // the two Kiri confession topics in the menu wait for.
            Script.quest.setQuestHelperState("ch4cyrenekiri", QuestState.IN_PROGRESS);
        }

        //KIRI ARREST
        else if (Script.quest.getQuestState("main4_5") == 4 || Script.quest.getQuestState("main4_5") == 5)
        {
            // Reached only when main4_5 is at step 4 or 5 and the fortress test above did not
            // match.
            ScriptShadows.follow_actor("ch4_cyrene");
            ScriptShadows.dialogue_init("#100091", "#14609");
            ScriptShadows.dialogue_add_question("#111", "KiriRescue01");
            // Both home flags are written as the branch opens, before KiriRescue01 runs.
            // ch3kirihome becomes IN_PROGRESS here, while the Ruin Tiberius topic in the menu
            // needs it FINISHED, so that topic is hidden from now on unless the value is set back.
            Script.quest.setQuestHelperState("ch3kirihome", QuestState.IN_PROGRESS);
            Script.quest.setQuestHelperState("ch4kirihome", QuestState.IN_PROGRESS);
            // main4_5 is marked with CONFIRMED, the value that the Darius + Kiri topic and the
            // test in CyrMausWay627_05 look for later.
            Script.quest.setQuestFinished("main4_5", QuestState.CONFIRMED);
            // The experience reward is granted when the branch opens, together with the flag
            // writes above, and not at the end of the KiriRescue chain.
            ScriptShadows.add_exp(100000);
        }
        //INTRODUCTION
        else if (Script.quest.getQuestHelperState("dialogue_cyrene_intro") == QuestState.FINISHED)
        {
            // The introduction plays while dialogue_cyrene_intro reads FINISHED. The flag is
            // flipped right here in Start, not at the end of Intro02, so this branch is skipped on
            // every later call.
            ScriptShadows.follow_actor("ch4_cyrene");
            ScriptShadows.dialogue_init("#100091", "#13900");
            ScriptShadows.dialogue_add_question("#111", "Intro01");
            Script.quest.setQuestHelperState("dialogue_cyrene_intro", QuestState.IN_PROGRESS);
            // nobles is used as a counter: its stored value is read and written back one higher,
            // so for example 2 becomes 3. Each time this branch runs it adds one.
            int count_quest_val = Script.quest.getQuestHelperState("nobles");
            Script.quest.setQuestHelperState("nobles", count_quest_val + 1);
        }
        //NON-QUEST-FOLLOWUPS
        else
        {
            // The menu branch: it shows one greeting, then stacks every topic whose flags match
            // and always ends with the leave option.
            ScriptShadows.follow_actor("ch4_cyrene");
            // Random.Range with int arguments excludes the upper bound, so rand is 1 to 5 and each
            // of the five greetings below has a one in five chance. Adding a greeting needs both a
            // larger bound and another else-if.
            int rand = UnityEngine.Random.Range(1, 6);
            if (rand == 1)
                ScriptShadows.dialogue_init("#100091", "#13903");
            else if (rand == 2)
                ScriptShadows.dialogue_init("#100091", "#13904");
            else if (rand == 3)
                ScriptShadows.dialogue_init("#100091", "#13905");
            else if (rand == 4)
                ScriptShadows.dialogue_init("#100091", "#13906");
            else if (rand == 5)
                ScriptShadows.dialogue_init("#100091", "#13907");

            //DARIUS + KIRI
            if (Script.quest.getQuestHelperState("dial_cyrene_darius") == QuestState.FINISHED && Script.quest.getQuestState("main4_5") == QuestState.CONFIRMED && Script.quest.getQuestState("main4_7") < 7 && Script.quest.getQuestState("main4_8") < 12)
            {
                // Offered only after main4_5 is CONFIRMED and while main4_7 is below 7 and main4_8
                // is below 12. CyrDarius620_04 closes it by flipping dial_cyrene_darius.
                ScriptShadows.dialogue_add_question("#13908", "CyrDarius620_01");
            }

            //KIRI'S CONFESSION
            if (Script.quest.getQuestHelperState("dial_cyrene_niece") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenekiri") == QuestState.IN_PROGRESS)
            {
                // Needs ch4cyrenekiri IN_PROGRESS, which the fortress scene at the top of Start
                // sets.
                ScriptShadows.dialogue_add_question("#13909", "CyrNiece616_01");
            }

            //KIRI'S CONFESSION
            if (Script.quest.getQuestHelperState("dial_cyrene_fortress") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenekiri") == QuestState.IN_PROGRESS)
            {
                // Shares its ch4cyrenekiri gate with the topic above, but each has its own dial
                // flag, so the two are offered and closed independently.
                ScriptShadows.dialogue_add_question("#13910", "CyrFortress617_01");
            }

            //KILLED TIBERIUS
            if (Script.quest.getQuestHelperState("dial_cyrene_tiberiusdead") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4tiberiusdead") == QuestState.IN_PROGRESS)
            {
                // CyrTibDead618_03 closes this topic and raises ch4cyreneprolocutor, which is the
                // gate of the Prolocutor topic right below.
                ScriptShadows.dialogue_add_question("#13911", "CyrTibDead618_01");
            }

            //PROLOCUTOR
            if (Script.quest.getQuestHelperState("dial_cyrene_prolocutor") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyreneprolocutor") == QuestState.IN_PROGRESS)
            {
                // Opened by the Tiberius-killed chain and closed by CyrProlocutor619_03.
                ScriptShadows.dialogue_add_question("#13912", "CyrProlocutor619_01");
            }

            //WARLORD SEAL
            if (Script.quest.getQuestHelperState("dial_cyrene_warlord") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4warlordseal") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4tiberiusseal") == QuestState.FINISHED)
            {
                // Requires ch4tiberiusseal FINISHED, while the Tiberius seal topic below requires
                // it IN_PROGRESS, so these two topics are never offered at the same time.
                ScriptShadows.dialogue_add_question("#13913", "CyrWarlord623_01");
            }

            //TIBERIUS SEAL
            if (Script.quest.getQuestHelperState("dial_cyrene_seal") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4tiberiusseal") == QuestState.IN_PROGRESS)
            {
                // Closed by CyrSeal625_03; while ch4tiberiusseal is IN_PROGRESS it also blocks the
                // warlord, dealing, assassin and letter topics, which need it FINISHED.
                ScriptShadows.dialogue_add_question("#13914", "CyrSeal625_01");
            }

            //MAUSOLEUM
            if (Script.quest.getQuestHelperState("dial_cyrene_mausoleum") == QuestState.FINISHED)
            {
                // main4_8 must be IN_PROGRESS or exactly 3. Choice A in the mausoleum way-out
                // chain later sets it to 4.
                if (Script.quest.getQuestState("main4_8") == QuestState.IN_PROGRESS || Script.quest.getQuestState("main4_8") == 3)
                    ScriptShadows.dialogue_add_question("#13915", "CyrMausoleum626_01");
            }

            //MAUSOLEUM WAY OUT
            if (Script.quest.getQuestHelperState("dial_cyrene_mausoleumway") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4otherway") == QuestState.IN_PROGRESS)
            {
                // ch4otherway is raised at the end of the mausoleum chain, so this follow-up is
                // offered only after that talk.
                ScriptShadows.dialogue_add_question("#13916", "CyrMausWay627_01");
            }

            //CYRENE HUSBAND
            if (Script.quest.getQuestHelperState("dial_cyrene_husband") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenejebel") == QuestState.IN_PROGRESS)
            {
                // ch4cyrenejebel IN_PROGRESS also cuts the chapter 5 tombs chain short in
                // CyrCh5Tombs111_02.
                ScriptShadows.dialogue_add_question("#13917", "CyrHusband630_01");
            }

            //RUIN TIBERIUS
            if (Script.quest.getQuestHelperState("dial_cyrene_malfagon") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch3kirihome") == QuestState.FINISHED)
            {
                // This topic starts the Malfagon chain, whose last step raises ch4cyrenedarius,
                // the gate of the Darius soul and late Kiri rescue topics.
                ScriptShadows.dialogue_add_question("#13918", "CyrMalfagon64_01");
            }

            //MAKE LETTER
            if (Script.quest.getQuestHelperState("dial_cyrene_make") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenetiberius") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4tiberiusdead") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4tiberiusseal") == QuestState.FINISHED)
            {
                // Four conditions gate the letter: ch4cyrenetiberius is raised by the blocked-pass
                // chain, and both Tiberius flags must already read FINISHED.
                ScriptShadows.dialogue_add_question("#13919", "CyrMake68_01");
            }

            //DEALING
            if (Script.quest.getQuestHelperState("dial_cyrene_dealing") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyreneassassin") == QuestState.IN_PROGRESS)
            {
                // Testing below or above IN_PROGRESS is the same as main4_7 not being IN_PROGRESS.
                // The assassin topic below needs main4_7 equal to IN_PROGRESS, so Dealing and Hire
                // Assassins are never offered together.
                if (Script.quest.getQuestState("main4_7") < QuestState.IN_PROGRESS || Script.quest.getQuestState("main4_7") > QuestState.IN_PROGRESS)
                {
                    // All three nested levels must hold before the option is added, the last being
                    // both Tiberius flags FINISHED.
                    if (Script.quest.getQuestHelperState("ch4tiberiusdead") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4tiberiusseal") == QuestState.FINISHED)
                    {
                        ScriptShadows.dialogue_add_question("#13920", "CyrDealing621_01");
                    }
                }
            }

            //HIRE ASSASSINS
            if (Script.quest.getQuestHelperState("dial_cyrene_assassin") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyreneassassin") == QuestState.IN_PROGRESS && Script.quest.getQuestState("main4_7") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4tiberiusseal") == QuestState.FINISHED)
            {
                // Shares ch4cyreneassassin, raised by CyrMake68_03, with the Dealing topic, but
                // needs main4_7 to be exactly IN_PROGRESS.
                ScriptShadows.dialogue_add_question("#13921", "CyrAssassin622_01");
            }

            //SHAMAN
            if (Script.quest.getQuestHelperState("dial_cyrene_shaman") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenefortress") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4tiberiusshaman") == QuestState.IN_PROGRESS)
            {
                // Needs the fortress quest and the shaman flag both IN_PROGRESS; once
                // ch4cyrenefortress reaches FINISHED this topic disappears while the blocked pass,
                // griffin and stormfury topics become possible.
                ScriptShadows.dialogue_add_question("#13922", "CyrShaman624_01");
            }

            //DARIUS'S SOUL
            if (Script.quest.getQuestHelperState("dial_cyrene_dariussoul") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenedarius") == QuestState.IN_PROGRESS && Script.quest.getQuestState("main4_5") < QuestState.CONFIRMED)
            {
                // Both this topic and the late rescue below hang on ch4cyrenedarius, which the
                // Malfagon chain raises when it ends.
                ScriptShadows.dialogue_add_question("#13923", "CyrDariusSoul69_01");
            }

            //RESCUE KIRI LATE
            if (Script.quest.getQuestHelperState("dial_cyrene_rescuekiri") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenedarius") == QuestState.IN_PROGRESS && Script.quest.getQuestState("main4_5") == 1)
            {
                // Only when main4_5 is exactly 1. CyrRescueKiri610_04 then moves main4_5 to 3 or
                // to IN_PROGRESS.
                ScriptShadows.dialogue_add_question("#13924", "CyrRescueKiri610_01");
            }

            //ZOFTIG
            if (Script.quest.getQuestHelperState("dial_cyrene_zoftig") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4zoftigclosed") == QuestState.IN_PROGRESS)
            {
                // Closed by CyrZoftig611_02, which flips only its dial flag.
                ScriptShadows.dialogue_add_question("#13925", "CyrZoftig611_01");
            }

            //BLOCKED PASS
            if (Script.quest.getQuestHelperState("dial_cyrene_block") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4blockedpass") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4cyrenefortress") == QuestState.FINISHED)
            {
                // Needs ch4cyrenefortress FINISHED; its chain ends by raising ch4cyrenetiberius,
                // the first gate of the letter topic.
                ScriptShadows.dialogue_add_question("#13926", "CyrBlock612_01");
            }

            //GRIFFINS
            if (Script.quest.getQuestHelperState("dial_cyrene_griffins") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4griffin") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4notahuntress") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenefortress") == QuestState.FINISHED)
            {
                // The griffin and stormfury topics have the same gates apart from their own flags,
                // and both lead into Beast615_01, which closes both at once.
                ScriptShadows.dialogue_add_question("#13927", "CyrGriffins613_01");
            }

            //STORMFURIES
            if (Script.quest.getQuestHelperState("dial_cyrene_furies") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4stormfury") == QuestState.IN_PROGRESS && Script.quest.getQuestHelperState("ch4notahuntress") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4cyrenefortress") == QuestState.FINISHED)
            {
                // Because ch4notahuntress must be FINISHED here and Beast615_02 writes it to
                // IN_PROGRESS, finishing either beast talk also hides this topic through that
                // shared gate.
                ScriptShadows.dialogue_add_question("#13928", "CyrFuries614_01");
            }

            //SIDE - PROBLEM
            if (Script.quest.getQuestHelperState("dial_cyrene_problem") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4strike") == QuestState.IN_PROGRESS)
            {
                // First of three side topics in a row: each chain's last step raises the gate of
                // the next, ch4staff1, then ch4staff2, then side4_101.
                ScriptShadows.dialogue_add_question("#14018", "CyrProblem11_01");
            }

            //SIDE - HAVETSABELLE
            if (Script.quest.getQuestHelperState("dial_cyrene_tellstaff") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4staff1") == QuestState.IN_PROGRESS)
            {
                // Gate ch4staff2 is raised at the end of the Problem chain.
                ScriptShadows.dialogue_add_question("#14019", "CyrTellStaff12_01");
            }

            //SIDE - SEEKSTAFF
            if (Script.quest.getQuestHelperState("dial_cyrene_seekstaff") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch4staff2") == QuestState.IN_PROGRESS)
            {
                // Gate ch4staff2 is raised at the end of the HAVETSABELLE chain; this chain ends
                // by starting side4_101.
                ScriptShadows.dialogue_add_question("#14020", "CyrSeekStaff13_01");
            }

            //SIDE - ENGINEERED
            if (Script.quest.getQuestHelperState("dial_cyrene_engineered") == QuestState.FINISHED && Script.quest.getQuestState("side4_101") == 9)
            {
                // Only when side4_101 is exactly 9. CyrSeekStaff13_04 sets it to IN_PROGRESS when
                // the quest starts.
                ScriptShadows.dialogue_add_question("#14021", "CyrEngineered14_01");
            }

            //SIDE - TOMBS
            if (Script.quest.getQuestHelperState("dial_cyrene_ch5tombs") == QuestState.FINISHED && Script.quest.getQuestState("side5_101") > 1 && Script.quest.getQuestState("side5_101") < 14)
            {
                // side5_101 must lie from 2 to 13 inclusive; at 1 or at 14 the topic is hidden.
                // The chain may return early without closing it, as noted in CyrCh5Tombs111_02.
                ScriptShadows.dialogue_add_question("#15112", "CyrCh5Tombs111_01");
            }

            //SIDE - WARDRAGON
            if (Script.quest.getQuestHelperState("dial_cyrene_ch5wardragon") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch5wardragon") == QuestState.IN_PROGRESS)
            {
                // Closed by CyrCh5Wardragon112_02 whichever line it shows.
                ScriptShadows.dialogue_add_question("#15113", "CyrCh5Wardragon112_01");
            }

            //SIDE - BONEKEY
            if (Script.quest.getQuestHelperState("dial_cyrene_ch5bonekey") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch5bonekey") == QuestState.IN_PROGRESS)
            {
                // Closed by CyrCh5Bonekey113_02.
                ScriptShadows.dialogue_add_question("#15114", "CyrCh5Bonekey113_01");
            }

            //SIDE - SHADOWHAND
            if (Script.quest.getQuestHelperState("dial_cyrene_ch5shadowhand") == QuestState.FINISHED && Script.quest.getQuestHelperState("ch5shadowhands") == QuestState.IN_PROGRESS)
            {
                // The gate flag here is ch5shadowhands, and the dial flag is
                // dial_cyrene_ch5shadowhand.
                ScriptShadows.dialogue_add_question("#15115", "CyrCh5Shadowhand114_01");
            }

            // currentchapter is read as a number, so the chapter 6 topics are checked only for
            // values above 5, for example 6.
            if (Script.quest.getQuestHelperState("currentchapter") > 5)
            {
                //CH6 - KIRI TALK
                if (Script.quest.getQuestHelperState("dial_cyrene_ch6kiri") == QuestState.FINISHED && Script.quest.getQuestState("main6_3C") == 1)
                {
                    // Only when main6_3C is exactly 1.
                    ScriptShadows.dialogue_add_question("#201020", "CyrCh6Kiri_01");
                }

                //CH6 - EVACUATE
                if (Script.quest.getQuestHelperState("dial_cyrene_ch6evacuate") == QuestState.FINISHED && Script.quest.getQuestState("main6_3C") > 1 && Script.quest.getQuestState("main6_4C") < 5)
                {
                    // Needs main6_3C past 1 and main6_4C below 5.
                    ScriptShadows.dialogue_add_question("#201021", "CyrCh6Evacuate_01");
                }

                //CH6 - SUPPORT
                if (Script.quest.getQuestHelperState("dial_cyrene_ch6support") == QuestState.FINISHED && Script.quest.getQuestState("main6_4C") > 1 && Script.quest.getQuestState("main6_4C") < 5)
                {
                    // main6_4C must be 2 to 4. This overlaps the evacuate window when main6_3C is
                    // past 1, so both topics can be offered together.
                    ScriptShadows.dialogue_add_question("#201022", "CyrCh6Support_01");
                }

                //CH6 - SURA
                if (Script.quest.getQuestHelperState("dial_cyrene_ch6sura") == QuestState.FINISHED && Script.quest.getQuestState("main6_4C") == 12)
                {
                    // Only when main6_4C is exactly 12.
                    ScriptShadows.dialogue_add_question("#201023", "CyrCh6Sura_01");
                }

                //CH6 - ARRIVE STRONGHOLD
                if (Script.quest.getQuestHelperState("dial_cyrene_ch6fortress") == QuestState.FINISHED && Script.quest.getQuestState("main6_5C") == 3)
                {
                    // Only when main6_5C is exactly 3.
                    ScriptShadows.dialogue_add_question("#201024", "CyrCh6Fortress_01");
                }
            }

            // Added after every conditional topic, so it is always the last option and the menu
            // keeps a way out even when no topic qualifies.
            ScriptShadows.dialogue_add_question("#13929", "CyrLeave63_01");

        }
    }

    //INTRODUCTION
    public static void Intro01()
    {
        // Second step of the introduction; the intro flag and the nobles counter were already
        // updated in Start.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13901");
        ScriptShadows.dialogue_add_question("#111", "Intro02");
    }
    /// <summary>
    /// Ends the introduction by raising ch4cyrene and returning to Start, which no longer takes the
    /// intro branch because dialogue_cyrene_intro is now IN_PROGRESS.
    /// </summary>
    public static void Intro02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13902");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("ch4cyrene", QuestState.IN_PROGRESS);
    }

    //END CONVERSATION
    public static void CyrLeave63_01()
    {
        // Leave path: one more line, then End closes the dialogue.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13930");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    //FORTRESS INTRO
    public static void FortressIntro_01()
    {
        // The fortress introduction is three steps with no flag writes of its own; Start already
        // updated ch4cyrenekiri before this chain began.
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14015");
        ScriptShadows.dialogue_add_question("#111", "FortressIntro_02");
    }
    public static void FortressIntro_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14016");
        ScriptShadows.dialogue_add_question("#111", "FortressIntro_03");
    }
    /// <summary>
    /// Returns to Start, which now skips the fortress branch because ch4cyrenekiri is no longer
    /// FINISHED.
    /// </summary>
    public static void FortressIntro_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14017");
        ScriptShadows.dialogue_add_question("#111", "Start");
    }

    //DARIUS
    public static void CyrMalfagon64_01()
    {
        // The Malfagon chain is the longest topic; the answer chosen at step 03 decides only which
        // line step 06 shows.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13931");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_02");
    }
    public static void CyrMalfagon64_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13932");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_03");
    }
    /// <summary>
    /// Two answers, each with its own step; both rejoin at CyrMalfagon64_04.
    /// </summary>
    public static void CyrMalfagon64_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13933");
        ScriptShadows.dialogue_add_question("#13934", "CyrMalfagon64_03A");
        ScriptShadows.dialogue_add_question("#13935", "CyrMalfagon64_03B");
    }

    /// <summary>
    /// Choice A records itself by raising ch4tiberiusrisk.
    /// </summary>
    public static void CyrMalfagon64_03A()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13936");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_04");
        Script.quest.setQuestHelperState("ch4tiberiusrisk", QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// Choice B writes no flag, so step 06 falls back to its second line unless ch4tiberiusrisk was
    /// already IN_PROGRESS.
    /// </summary>
    public static void CyrMalfagon64_03B()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13937");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_04");
    }
    public static void CyrMalfagon64_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13938");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_05");
    }
    public static void CyrMalfagon64_05()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13939");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_06");
    }
    /// <summary>
    /// Reads back the choice from step 03 through ch4tiberiusrisk; the flag is global, so an
    /// IN_PROGRESS value set anywhere else also selects the first line.
    /// </summary>
    public static void CyrMalfagon64_06()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        if (Script.quest.getQuestHelperState("ch4tiberiusrisk") == QuestState.IN_PROGRESS)
        {
            ScriptShadows.dialogue_init("#100091", "#13940");
        }
        else
        {
            ScriptShadows.dialogue_init("#100091", "#13941");
        }

        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_07");
    }
    public static void CyrMalfagon64_07()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13942");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_08");
    }
    public static void CyrMalfagon64_08()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13943");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_09");
    }
    public static void CyrMalfagon64_09()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13944");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_10");
    }
    public static void CyrMalfagon64_10()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13945");
        ScriptShadows.dialogue_add_question("#111", "CyrMalfagon64_11");
    }
    /// <summary>
    /// Closes the topic and raises ch4cyrenedarius, the gate of the Darius soul and late Kiri
    /// rescue topics in Start.
    /// </summary>
    public static void CyrMalfagon64_11()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13946");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_malfagon", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenedarius", QuestState.IN_PROGRESS);
    }

    //MAKE LETTER
    public static void CyrMake68_01()
    {
        // Opening step of the letter chain, offered only when both Tiberius flags read FINISHED.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13947");
        ScriptShadows.dialogue_add_question("#111", "CyrMake68_02");
    }
    public static void CyrMake68_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13948");
        ScriptShadows.dialogue_add_question("#111", "CyrMake68_03");
    }
    /// <summary>
    /// Closes the letter topic and raises ch4cyreneassassin, the gate shared by the Dealing and
    /// Hire Assassins topics.
    /// </summary>
    public static void CyrMake68_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13949");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_make", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyreneassassin", QuestState.IN_PROGRESS);
    }

    //DARIUS SOUL
    public static void CyrDariusSoul69_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13950");
        ScriptShadows.dialogue_add_question("#111", "CyrDariusSoul69_02");
    }
    /// <summary>
    /// Closes the Darius soul topic and also raises ch4cyrenenecromancer.
    /// </summary>
    public static void CyrDariusSoul69_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13951");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_dariussoul", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenenecromancer", QuestState.IN_PROGRESS);
    }

    //RESCUE KIRI LATE
    public static void CyrRescueKiri610_01()
    {
        // Opening step of the late rescue chain, reached only while main4_5 is 1.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13952");
        ScriptShadows.dialogue_add_question("#111", "CyrRescueKiri610_02");
    }
    public static void CyrRescueKiri610_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13953");
        ScriptShadows.dialogue_add_question("#111", "CyrRescueKiri610_03");
    }
    public static void CyrRescueKiri610_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13954");
        ScriptShadows.dialogue_add_question("#111", "CyrRescueKiri610_04");
    }
    /// <summary>
    /// Last step of the late rescue; it closes the topic and then moves main4_5 forward.
    /// </summary>
    public static void CyrRescueKiri610_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13955");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_rescuekiri", QuestState.IN_PROGRESS);
        // The new value of main4_5 depends on main2_12: at 5 or more, for example 6, it jumps to
        // 3; below 5 it becomes IN_PROGRESS.
        if (Script.quest.getQuestState("main2_12") >= 5)
            Script.quest.setQuestState("main4_5", 3);
        else
            Script.quest.setQuestState("main4_5", QuestState.IN_PROGRESS);
    }

    //ZOFTIG
    public static void CyrZoftig611_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13956");
        ScriptShadows.dialogue_add_question("#111", "CyrZoftig611_02");
    }
    /// <summary>
    /// Closing step: only the dial flag is flipped, so ch4zoftigclosed keeps its value.
    /// </summary>
    public static void CyrZoftig611_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13957");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_zoftig", QuestState.IN_PROGRESS);
    }

    //BLOCKED PASS
    public static void CyrBlock612_01()
    {
        // Opening step of the blocked pass chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13958");
        ScriptShadows.dialogue_add_question("#111", "CyrBlock612_02");
    }
    public static void CyrBlock612_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13959");
        ScriptShadows.dialogue_add_question("#111", "CyrBlock612_03");
    }
    public static void CyrBlock612_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13960");
        ScriptShadows.dialogue_add_question("#111", "CyrBlock612_04");
    }
    /// <summary>
    /// Closes the topic and raises ch4cyrenetiberius, the first gate of the letter topic.
    /// </summary>
    public static void CyrBlock612_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13961");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_block", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenetiberius", QuestState.IN_PROGRESS);
    }

    //BEAST
    public static void CyrGriffins613_01()
    {
        // Entry for the griffin topic; it differs from the stormfury entry only in the player's
        // opening line, and both merge at Beast615_01.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13962");
        ScriptShadows.dialogue_add_question("#111", "Beast615_01");
    }
    /// <summary>
    /// Entry for the stormfury topic, merging into the same Beast chain.
    /// </summary>
    public static void CyrFuries614_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13963");
        ScriptShadows.dialogue_add_question("#111", "Beast615_01");
    }
    /// <summary>
    /// Shared middle step of both beast topics.
    /// </summary>
    public static void Beast615_01()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13964");
        ScriptShadows.dialogue_add_question("#111", "Beast615_02");
    }
    /// <summary>
    /// Closes both beast topics at once and writes ch4notahuntress to IN_PROGRESS. Since both
    /// topics need it FINISHED, that write hides them as well.
    /// </summary>
    public static void Beast615_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13965");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_griffins", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("dial_cyrene_furies", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4notahuntress", QuestState.IN_PROGRESS);
    }

    //KIRI CONFESSION
    public static void CyrNiece616_01()
    {
        // Both confession entries have two steps and close only their own dial flag.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13966");
        ScriptShadows.dialogue_add_question("#111", "CyrNiece616_02");
    }
    public static void CyrNiece616_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13967");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_niece", QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// Same shape as the niece chain, but closes dial_cyrene_fortress instead.
    /// </summary>
    public static void CyrFortress617_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13968");
        ScriptShadows.dialogue_add_question("#111", "CyrFortress617_02");
    }
    public static void CyrFortress617_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13969");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_fortress", QuestState.IN_PROGRESS);
    }

    //TIBERIUS KILLED
    public static void CyrTibDead618_01()
    {
        // Opening step of the Tiberius-killed chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13970");
        ScriptShadows.dialogue_add_question("#111", "CyrTibDead618_02");
    }
    public static void CyrTibDead618_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13971");
        ScriptShadows.dialogue_add_question("#111", "CyrTibDead618_03");
    }
    /// <summary>
    /// Closes this topic and raises ch4cyreneprolocutor so the Prolocutor topic can appear.
    /// </summary>
    public static void CyrTibDead618_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13972");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_tiberiusdead", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyreneprolocutor", QuestState.IN_PROGRESS);
    }

    //PROLOCUTOR SEAL
    public static void CyrProlocutor619_01()
    {
        // Opening step of the Prolocutor chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13973");
        ScriptShadows.dialogue_add_question("#111", "CyrProlocutor619_02");
    }
    public static void CyrProlocutor619_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13974");
        ScriptShadows.dialogue_add_question("#111", "CyrProlocutor619_03");
    }
    /// <summary>
    /// Closes only dial_cyrene_prolocutor; ch4cyreneprolocutor keeps its value.
    /// </summary>
    public static void CyrProlocutor619_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13975");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_prolocutor", QuestState.IN_PROGRESS);
    }

    //DARIUS
    public static void CyrDarius620_01()
    {
        // The Darius chain alternates between follow_player and follow_actor steps, four in all.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13976");
        ScriptShadows.dialogue_add_question("#111", "CyrDarius620_02");
    }
    public static void CyrDarius620_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13977");
        ScriptShadows.dialogue_add_question("#111", "CyrDarius620_03");
    }
    public static void CyrDarius620_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13978");
        ScriptShadows.dialogue_add_question("#111", "CyrDarius620_04");
    }
    /// <summary>
    /// Closes the Darius + Kiri topic.
    /// </summary>
    public static void CyrDarius620_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13979");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_darius", QuestState.IN_PROGRESS);
    }

    //DEALING
    public static void CyrDealing621_01()
    {
        // Opening step of the Dealing chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13980");
        ScriptShadows.dialogue_add_question("#111", "CyrDealing621_02");
    }
    /// <summary>
    /// Closes only the dial flag; ch4cyreneassassin stays IN_PROGRESS, so the Hire Assassins topic
    /// can still appear once main4_7 is IN_PROGRESS.
    /// </summary>
    public static void CyrDealing621_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13981");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_dealing", QuestState.IN_PROGRESS);
    }

    //ASSASSIN
    public static void CyrAssassin622_01()
    {
        // Opening step of the Hire Assassins chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13982");
        ScriptShadows.dialogue_add_question("#111", "CyrAssassin622_02");
    }
    /// <summary>
    /// Closes the Hire Assassins topic; it shares no flag write with the Dealing chain.
    /// </summary>
    public static void CyrAssassin622_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13983");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_assassin", QuestState.IN_PROGRESS);
    }

    //WARLORD SEAL
    public static void CyrWarlord623_01()
    {
        // Opening step of the warlord seal chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13984");
        ScriptShadows.dialogue_add_question("#111", "CyrWarlord623_02");
    }
    public static void CyrWarlord623_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13985");
        ScriptShadows.dialogue_add_question("#111", "CyrWarlord623_03");
    }
    /// <summary>
    /// Closes the warlord seal topic; ch4warlordseal keeps its value.
    /// </summary>
    public static void CyrWarlord623_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13986");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_warlord", QuestState.IN_PROGRESS);
    }

    //SHAMAN
    public static void CyrShaman624_01()
    {
        // Like the Darius chain, the shaman chain alternates between follow_player and
        // follow_actor steps.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13987");
        ScriptShadows.dialogue_add_question("#111", "CyrShaman624_02");
    }
    public static void CyrShaman624_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13988");
        ScriptShadows.dialogue_add_question("#111", "CyrShaman624_03");
    }
    public static void CyrShaman624_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13989");
        ScriptShadows.dialogue_add_question("#111", "CyrShaman624_04");
    }
    /// <summary>
    /// Closes the shaman topic.
    /// </summary>
    public static void CyrShaman624_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13990");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_shaman", QuestState.IN_PROGRESS);
    }

    //TIBERIUS SEAL
    public static void CyrSeal625_01()
    {
        // Opening step of the Tiberius seal chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13991");
        ScriptShadows.dialogue_add_question("#111", "CyrSeal625_02");
    }
    public static void CyrSeal625_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13992");
        ScriptShadows.dialogue_add_question("#111", "CyrSeal625_03");
    }
    /// <summary>
    /// Closes the Tiberius seal topic; ch4tiberiusseal itself is not changed here.
    /// </summary>
    public static void CyrSeal625_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13993");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_seal", QuestState.IN_PROGRESS);
    }

    //MAUSOLEUM
    public static void CyrMausoleum626_01()
    {
        // Opening step of the mausoleum chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13994");
        ScriptShadows.dialogue_add_question("#111", "CyrMausoleum626_02");
    }
    public static void CyrMausoleum626_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13995");
        ScriptShadows.dialogue_add_question("#111", "CyrMausoleum626_03");
    }
    public static void CyrMausoleum626_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13996");
        ScriptShadows.dialogue_add_question("#111", "CyrMausoleum626_04");
    }
    /// <summary>
    /// Closes the mausoleum topic and raises ch4otherway, which opens the Mausoleum Way Out topic.
    /// </summary>
    public static void CyrMausoleum626_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13997");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_mausoleum", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4otherway", QuestState.IN_PROGRESS);
    }

    //WAY OUT
    public static void CyrMausWay627_01()
    {
        // Opening step of the way-out chain; the flag writes come at steps 04 and 05.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13998");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_02");
    }
    public static void CyrMausWay627_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#13999");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_03");
    }
    public static void CyrMausWay627_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14000");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_04");
    }
    /// <summary>
    /// Writes the same two flags as CyrMausoleum626_04, so both read IN_PROGRESS after this step
    /// whichever chain ran first.
    /// </summary>
    public static void CyrMausWay627_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14001");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_05");

        Script.quest.setQuestHelperState("dial_cyrene_mausoleum", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4otherway", QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// The way-out topic is closed after the branch test, so it closes on both paths. Steps 06 and
    /// later are reached only if main4_5 is CONFIRMED or ch4cyrenethanks, raised by
    /// CyrEngineered14_09, is IN_PROGRESS; otherwise the chain returns to Start here.
    /// </summary>
    public static void CyrMausWay627_05()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14002");
        if (Script.quest.getQuestState("main4_5") == QuestState.CONFIRMED || Script.quest.getQuestHelperState("ch4cyrenethanks") == QuestState.IN_PROGRESS)
        {
            ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_06");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Start");
        }

        Script.quest.setQuestHelperState("dial_cyrene_mausoleumway", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenemausoleum", QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// Reached only when the condition in step 05 held.
    /// </summary>
    public static void CyrMausWay627_06()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14003");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_07");
    }
    /// <summary>
    /// The final choice of the way-out chain; A has three steps and B has two.
    /// </summary>
    public static void CyrMausWay627_07()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14004");
        ScriptShadows.dialogue_add_question("#14005", "CyrMausWay627_07A01");
        ScriptShadows.dialogue_add_question("#14006", "CyrMausWay627_07B01");
    }

    /// <summary>
    /// Choice A path; its last step is the only place in this file that writes main4_8.
    /// </summary>
    public static void CyrMausWay627_07A01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14007");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_07A02");
    }
    public static void CyrMausWay627_07A02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14008");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_07A03");
    }
    /// <summary>
    /// Choice A raises ch4cyrenechamade and sets main4_8 to 4, which is no longer 3 for the
    /// mausoleum test in Start.
    /// </summary>
    public static void CyrMausWay627_07A03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14009");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch4cyrenechamade", QuestState.IN_PROGRESS);
        Script.quest.setQuestState("main4_8", 4);
    }

    /// <summary>
    /// Choice B path.
    /// </summary>
    public static void CyrMausWay627_07B01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14010");
        ScriptShadows.dialogue_add_question("#111", "CyrMausWay627_07B02");
    }
    /// <summary>
    /// Choice B returns to Start with no flag writes.
    /// </summary>
    public static void CyrMausWay627_07B02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14011");
        ScriptShadows.dialogue_add_question("#111", "Start");
    }

    //CYRENE HUSBAND
    public static void CyrHusband630_01()
    {
        // Opening step of the husband chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14012");
        ScriptShadows.dialogue_add_question("#111", "CyrHusband630_02");
    }
    /// <summary>
    /// Closes the husband topic; ch4cyrenejebel is left as it was, so the tombs chain can still cut
    /// short.
    /// </summary>
    public static void CyrHusband630_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14013");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_husband", QuestState.IN_PROGRESS);
    }

    //KIRANESKY RESCUE
    public static void KiriRescue01()
    {
        // Entered from the arrest branch of Start. It starts main4_6 and raises ch4cyrenefortress,
        // one of the two flags tested by Start's first branch.
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14610");
        ScriptShadows.dialogue_add_question("#111", "KiriRescue02");
        Script.quest.setQuestState("main4_6", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenefortress", QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// A middle step of the rescue chain; every step here uses follow_actor.
    /// </summary>
    public static void KiriRescue02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14611");
        ScriptShadows.dialogue_add_question("#111", "KiriRescue03");
    }
    public static void KiriRescue03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14612");
        ScriptShadows.dialogue_add_question("#111", "KiriRescue04");
    }
    /// <summary>
    /// The last step goes to End_Out instead of Start, so this chain never returns to the menu.
    /// </summary>
    public static void KiriRescue04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14613");
        ScriptShadows.dialogue_add_question("#111", "End_Out");
    }

    //SIDE - PROBLEM
    public static void CyrProblem11_01()
    {
        // Opening step of the first side topic in the staff chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14022");
        ScriptShadows.dialogue_add_question("#111", "CyrProblem11_02");
    }
    public static void CyrProblem11_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14023");
        ScriptShadows.dialogue_add_question("#111", "CyrProblem11_03");
    }
    public static void CyrProblem11_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14024");
        ScriptShadows.dialogue_add_question("#111", "CyrProblem11_04");
    }
    /// <summary>
    /// Closes the Problem topic and raises ch4staff1, the gate of the HAVETSABELLE topic.
    /// </summary>
    public static void CyrProblem11_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14025");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_problem", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4staff1", QuestState.IN_PROGRESS);
    }

    //SIDE - HAVETSABELLE
    public static void CyrTellStaff12_01()
    {
        // Opening step of the HAVETSABELLE chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14026");
        ScriptShadows.dialogue_add_question("#111", "CyrTellStaff12_02");
    }
    public static void CyrTellStaff12_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14027");
        ScriptShadows.dialogue_add_question("#111", "CyrTellStaff12_03");
    }
    public static void CyrTellStaff12_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14028");
        ScriptShadows.dialogue_add_question("#111", "CyrTellStaff12_04");
    }
    public static void CyrTellStaff12_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14029");
        ScriptShadows.dialogue_add_question("#111", "CyrTellStaff12_05");
    }
    /// <summary>
    /// Closes this topic and raises ch4staff2, the gate of the SEEKSTAFF topic.
    /// </summary>
    public static void CyrTellStaff12_05()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14030");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_tellstaff", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4staff2", QuestState.IN_PROGRESS);
    }

    //SIDE - SEEKSTAFF
    public static void CyrSeekStaff13_01()
    {
        // Opening step of the SEEKSTAFF chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14031");
        ScriptShadows.dialogue_add_question("#111", "CyrSeekStaff13_02");
    }
    public static void CyrSeekStaff13_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14032");
        ScriptShadows.dialogue_add_question("#111", "CyrSeekStaff13_03");
    }
    public static void CyrSeekStaff13_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14033");
        ScriptShadows.dialogue_add_question("#111", "CyrSeekStaff13_04");
    }
    /// <summary>
    /// Closes this topic and starts side4_101 at IN_PROGRESS; the Engineered topic waits until that
    /// quest reaches exactly 9.
    /// </summary>
    public static void CyrSeekStaff13_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14034");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_seekstaff", QuestState.IN_PROGRESS);
        Script.quest.setQuestState("side4_101", QuestState.IN_PROGRESS);
    }

    //SIDE - ENGINEERED
    public static void CyrEngineered14_01()
    {
        // Opening step of the Engineered chain, nine steps long.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14035");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_02");
    }
    public static void CyrEngineered14_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14036");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_03");
    }
    public static void CyrEngineered14_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14037");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_04");
    }
    public static void CyrEngineered14_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14038");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_05");
    }
    public static void CyrEngineered14_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14039");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_06");
    }
    public static void CyrEngineered14_06()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14040");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_07");
    }
    public static void CyrEngineered14_07()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14041");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_08");
    }
    public static void CyrEngineered14_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14042");
        ScriptShadows.dialogue_add_question("#111", "CyrEngineered14_09");
    }
    /// <summary>
    /// Closes the Engineered topic, raises ch4cyrenethanks, which CyrMausWay627_05 tests, and
    /// writes dial_cyrene_seekstaff to IN_PROGRESS again, so the seek-staff topic stays closed.
    /// </summary>
    public static void CyrEngineered14_09()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#14043");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("dial_cyrene_engineered", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("ch4cyrenethanks", QuestState.IN_PROGRESS);
        Script.quest.setQuestHelperState("dial_cyrene_seekstaff", QuestState.IN_PROGRESS);
    }

    //SIDE - TOMBS
    public static void CyrCh5Tombs111_01()
    {
        // Opening step of the chapter 5 tombs chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#15100");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Tombs111_02");
    }
    /// <summary>
    /// If ch4cyrenejebel is IN_PROGRESS the chain returns to Start before step 04.
    /// dial_cyrene_ch5tombs then stays FINISHED, so the topic keeps being offered while side5_101
    /// stays between 2 and 13.
    /// </summary>
    public static void CyrCh5Tombs111_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#15101");
        if (Script.quest.getQuestHelperState("ch4cyrenejebel") == QuestState.IN_PROGRESS)
            ScriptShadows.dialogue_add_question("#111", "Start");
        else
            ScriptShadows.dialogue_add_question("#111", "CyrCh5Tombs111_03");
    }
    /// <summary>
    /// Reached only when ch4cyrenejebel was not IN_PROGRESS at step 02.
    /// </summary>
    public static void CyrCh5Tombs111_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#15102");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Tombs111_04");
    }
    /// <summary>
    /// Closes the tombs topic; only this path flips dial_cyrene_ch5tombs.
    /// </summary>
    public static void CyrCh5Tombs111_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#15103");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_ch5tombs", QuestState.IN_PROGRESS);
    }

    //SIDE - WARDRAGON
    public static void CyrCh5Wardragon112_01()
    {
        // Opening step of the wardragon chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#15104");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Wardragon112_02");
    }
    /// <summary>
    /// The line shown depends on ch4drink1. Both lines lead to the same continuation and flag
    /// write, so the topic closes either way.
    /// </summary>
    public static void CyrCh5Wardragon112_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        if (Script.quest.getQuestHelperState("ch4drink1") == QuestState.IN_PROGRESS)
            ScriptShadows.dialogue_init("#100091", "#15105");
        else
            ScriptShadows.dialogue_init("#100091", "#15106");

        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_ch5wardragon", QuestState.IN_PROGRESS);
    }

    //SIDE - BONEKEY
    public static void CyrCh5Bonekey113_01()
    {
        // Opening step of the bonekey chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#15107");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Bonekey113_02");
    }
    /// <summary>
    /// Closes the bonekey topic.
    /// </summary>
    public static void CyrCh5Bonekey113_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#15108");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_ch5bonekey", QuestState.IN_PROGRESS);
    }

    //SIDE - SHADOWHAND
    public static void CyrCh5Shadowhand114_01()
    {
        // Opening step of the shadowhand chain.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#15109");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Shadowhand114_02");
    }
    public static void CyrCh5Shadowhand114_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#15110");
        ScriptShadows.dialogue_add_question("#111", "CyrCh5Shadowhand114_03");
    }
    /// <summary>
    /// Closes the shadowhand topic.
    /// </summary>
    public static void CyrCh5Shadowhand114_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init("#100091", "#15111");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_cyrene_ch5shadowhand", QuestState.IN_PROGRESS);
    }

    //CH6 - KIRI TALK
    public static void CyrCh6Kiri_01()
    {
        ScriptShadows.follow_player();
        // Chapter 6 steps use dialogue_init_add_question, which takes the next step as a method
        // reference instead of a name string, so a renamed target is caught when the code
        // compiles.
        ScriptShadows.dialogue_init_add_question("#100043", "#612", "#111", CyrCh6Kiri_02);
    }
    /// <summary>
    /// Closes the chapter 6 Kiri topic.
    /// </summary>
    public static void CyrCh6Kiri_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init_add_question("#100091", "#613", "#111", Start);
        Script.quest.setQuestHelperState("dial_cyrene_ch6kiri", QuestState.IN_PROGRESS);
    }

    //CH6 - EVACUATE
    public static void CyrCh6Evacuate_01()
    {
        ScriptShadows.follow_player();
        // Evacuate chain, three steps, same pattern as the other chapter 6 chains.
        ScriptShadows.dialogue_init_add_question("#100043", "#614", "#111", CyrCh6Evacuate_02);
    }
    public static void CyrCh6Evacuate_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init_add_question("#100091", "#615", "#111", CyrCh6Evacuate_03);
    }
    public static void CyrCh6Evacuate_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        // Closes the evacuate topic.
        ScriptShadows.dialogue_init_add_question("#100091", "#616", "#111", Start);
        Script.quest.setQuestHelperState("dial_cyrene_ch6evacuate", QuestState.IN_PROGRESS);
    }

    //CH6 - SUPPORT
    public static void CyrCh6Support_01()
    {
        ScriptShadows.follow_player();
        // Opening step of the support chain.
        ScriptShadows.dialogue_init_add_question("#100043", "#617", "#111", CyrCh6Support_02);
    }
    public static void CyrCh6Support_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        // Closes the support topic.
        ScriptShadows.dialogue_init_add_question("#100091", "#618", "#111", Start);
        Script.quest.setQuestHelperState("dial_cyrene_ch6support", QuestState.IN_PROGRESS);
    }

    //CH6 - SURA
    public static void CyrCh6Sura_01()
    {
        ScriptShadows.follow_player();
        // The Sura chain alternates between follow_player and follow_actor steps before its last
        // step.
        ScriptShadows.dialogue_init_add_question("#100043", "#619", "#111", CyrCh6Sura_02);
    }
    public static void CyrCh6Sura_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init_add_question("#100091", "#620", "#111", CyrCh6Sura_03);
    }
    public static void CyrCh6Sura_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#621", "#111", CyrCh6Sura_04);
    }
    public static void CyrCh6Sura_04()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init_add_question("#100091", "#622", "#111", CyrCh6Sura_05);
    }

    /// <summary>
    /// Closing step of the Sura chain, which may show one more line or none.
    /// </summary>
    public static void CyrCh6Sura_05()
    {
        // The topic is closed before the branch, so it closes whether or not the extra line is
        // shown.
        Script.quest.setQuestHelperState("dial_cyrene_ch6sura", QuestState.IN_PROGRESS);
        // Only with ch4tiberiusdead IN_PROGRESS is the extra ch4_cyrene line shown. Otherwise
        // Start is called directly and rebuilds the menu with no extra step.
        if (Script.quest.getQuestHelperState("ch4tiberiusdead") == QuestState.IN_PROGRESS)
        {
            ScriptShadows.follow_actor("ch4_cyrene");
            ScriptShadows.dialogue_init_add_question("#100091", "#623", "#111", Start);
        }
        else Start();
    }

    //CH6 - ARRIVE STRONGHOLD
    public static void CyrCh6Fortress_01()
    {
        ScriptShadows.follow_player();
        // Opening step of the stronghold chain.
        ScriptShadows.dialogue_init_add_question("#100043", "#624", "#111", CyrCh6Fortress_02);
    }
    public static void CyrCh6Fortress_02()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        ScriptShadows.dialogue_init_add_question("#100091", "#625", "#111", CyrCh6Fortress_03);
    }
    public static void CyrCh6Fortress_03()
    {
        ScriptShadows.follow_actor("ch4_cyrene");
        // Closes the stronghold topic.
        ScriptShadows.dialogue_init_add_question("#100091", "#626", "#111", Start);
        Script.quest.setQuestHelperState("dial_cyrene_ch6fortress", QuestState.IN_PROGRESS);
    }

    //NORMAL END
    public static void End()
    {
        // Closes the dialogue; it is reached only through the leave option.
        Script.dialogue.endDialogue(true);
    }
    //END OUT
    public static void End_Out()
    {
        // The dialogue is closed first. The level load runs only when the current scene name is
        // exactly ch4_house_of_eagle, and in any other scene End_Out acts like End.
        Script.dialogue.endDialogue(true);
        if (Scenes.GetCurrentSceneName() == "ch4_house_of_eagle")
            ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_houseeagle_flag", true);
    }
}
