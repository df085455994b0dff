/*
 * Runs a branching conversation with the actor "ch3_dur_krek" as a set of static steps; each step
 * points the camera, shows one line through dialogue_init and adds replies whose second argument
 * names the next step in this class. Start is the hub. While ch3_krek_conclaveintro is 1 it opens
 * one of two intro chains. Otherwise it shows a random greeting and one reply for each topic whose
 * quest helper state is 1 and whose other quest conditions hold. Each topic chain ends by setting
 * its helper state to 2 and replying back to Start, and several of them set flags that open later
 * topics. Leaving by the Elsewhere reply or the Ziggurat chain goes through End, which steps
 * krek_conclave_counter up; the Ziggurat and Land chains run timed sequences through a coroutine
 * and ScriptShadows.wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no fields. Every decision reads quest and item state through Script.quest and
/// ScriptShadows, so the replies a step offers depend only on those states when it runs and, for
/// greetings and parting lines, on a random pick.
/// </summary>
public class dialogue_krek_conclave_start
{
    /// <summary>
    /// Nothing to set up: every step is static and is reached by name.
    /// </summary>
    public dialogue_krek_conclave_start()
    {
    }
    /// <summary>
    /// Hub of the conversation and the target of every topic chain's last reply, so it runs again
    /// after each topic with the updated states. Helper states here follow one pattern: 1 means a
    /// topic is on offer and 2 means it has been heard, so a finished topic drops out of the list.
    /// Example: once Crucible52_05 sets krek_crucible to 2, the next pass through Start no longer
    /// adds the Crucible52 reply.
    /// </summary>
    public static void Start()
    {
        // Both look-at calls run on every entry, including returns from topics, so actor and
        // player are turned to face each other on each return to the hub.
        Script.actor.actorLookatPlayer("ch3_dur_krek");
        Script.actor.playerLookatActor("ch3_dur_krek");
        if (Script.quest.getQuestHelperState("ch3_krek_conclaveintro") == 1)
        {
            // angrykrek at 2 picks the IntroFree chain, which opens with follow_player; any other
            // value picks IntroKill, which opens with follow_actor. Both chains meet again at
            // Intro_01.
            if (Script.quest.getQuestHelperState("angrykrek") == 2)
            {
                ScriptShadows.follow_player();
                ScriptShadows.dialogue_init("#100049", "#1312");
                ScriptShadows.dialogue_add_question("#111", "IntroFree_02");
            }
            else
            {
                ScriptShadows.follow_actor("ch3_dur_krek");
                ScriptShadows.dialogue_init("#100087", "#1300");
                ScriptShadows.dialogue_add_question("#111", "IntroKill_02");
            }
            // The flag is set when the intro opens, not when it ends, so when Intro_08 replies to
            // Start this branch is skipped and the hub runs. It also means the intro is not picked
            // again on a later visit, even if its chain was not followed to the end.
            Script.quest.setQuestHelperState("ch3_krek_conclaveintro", 2);
        }
        else
        {
            // Throughout this class "#100087" always comes with follow_actor and "#100049" always
            // comes with follow_player.
            ScriptShadows.follow_actor("ch3_dur_krek");
            // The returned index picks the greeting: 1 gives "#1335", 2 gives "#1336", and so on
            // up to 5, which gives "#1339". The five tests are separate ifs, so only the one that
            // matches the index calls dialogue_init.
            int greetingIndex = ScriptShadows.random(1, 5);
            if (greetingIndex == 1)
            {
                ScriptShadows.dialogue_init("#100087", "#1335");
            }
            if (greetingIndex == 2)
            {
                ScriptShadows.dialogue_init("#100087", "#1336");
            }
            if (greetingIndex == 3)
            {
                ScriptShadows.dialogue_init("#100087", "#1337");
            }
            if (greetingIndex == 4)
            {
                ScriptShadows.dialogue_init("#100087", "#1338");
            }
            if (greetingIndex == 5)
            {
                ScriptShadows.dialogue_init("#100087", "#1339");
            }
            // Each test below adds one topic reply. Its first condition is always the topic's own
            // helper state at 1. The second condition, where there is one, is a flag or quest
            // state set by another topic or elsewhere, and these chain the topics into an order.
            if (Script.quest.getQuestHelperState("krek_crucible") == 1)
            {
                ScriptShadows.dialogue_add_question("#1340", "Crucible52_01");
            }
            // ch3nowolfknows is one of the two states Crucible52_05 sets to 2, so Wolf53 can
            // appear on the first pass through the hub after Crucible52 is finished.
            if (Script.quest.getQuestHelperState("krek_wolf") == 1 && Script.quest.getQuestHelperState("ch3nowolfknows") == 2)
            {
                ScriptShadows.dialogue_add_question("#1341", "Wolf53_01");
            }
            // Wolf53_05 sets ch3notinworld to 2, which is the second condition World54 needs here.
            if (Script.quest.getQuestHelperState("krek_world") == 1 && Script.quest.getQuestHelperState("ch3notinworld") == 2)
            {
                ScriptShadows.dialogue_add_question("#1342", "World54_01");
            }
            // Dream55 and Gate56 share the ch3gateofdreams condition that World54_04 sets, so
            // finishing World54 can open both of them at once.
            if (Script.quest.getQuestHelperState("krek_dream") == 1 && Script.quest.getQuestHelperState("ch3gateofdreams") == 2)
            {
                ScriptShadows.dialogue_add_question("#1343", "Dream55_01");
            }
            if (Script.quest.getQuestHelperState("krek_gate") == 1 && Script.quest.getQuestHelperState("ch3gateofdreams") == 2)
            {
                ScriptShadows.dialogue_add_question("#1344", "Gate56_01");
            }
            if (Script.quest.getQuestHelperState("krek_demon") == 1)
            {
                ScriptShadows.dialogue_add_question("#1345", "Demon58_01");
            }
            if (Script.quest.getQuestHelperState("krek_believe") == 1 && Script.quest.getQuestHelperState("ch3krekdemon") == 2)
            {
                ScriptShadows.dialogue_add_question("#1346", "Believe59_01");
            }
            // Curse510 needs side_moon_3_104 below 11, and Lifted514 further down needs it at
            // exactly 11, so the two are never offered in the same pass. Example: at 10 only
            // Curse510 can appear; at 11 only Lifted514 can.
            if (Script.quest.getQuestHelperState("krek_curse") == 1 && Script.quest.getQuestState("side_moon_3_104") < 11)
            {
                ScriptShadows.dialogue_add_question("#1347", "Curse510_01");
            }
            // Shaman511 needs side_chant_3_103 above 1. Shaman511_05 then raises that quest to at
            // least 4 and sets ch3krekdensok, which the Burden512 and Land513 tests below read.
            if (Script.quest.getQuestHelperState("krek_shaman") == 1 && Script.quest.getQuestState("side_chant_3_103") > 1)
            {
                ScriptShadows.dialogue_add_question("#1348", "Shaman511_01");
            }
            if (Script.quest.getQuestHelperState("krek_burden") == 1 && Script.quest.getQuestHelperState("ch3krekdensok") == 2)
            {
                ScriptShadows.dialogue_add_question("#1349", "Burden512_01");
            }
            // Land513 needs four conditions: its own flag, ch3krekdensok from Shaman511_05,
            // ch3densoktraitor, and ch3anteport, which Ziggurat57_08 sets. This topic ends the
            // conversation through its own cutscene instead of returning to Start.
            if (Script.quest.getQuestHelperState("krek_land") == 1 && Script.quest.getQuestHelperState("ch3krekdensok") == 2 && Script.quest.getQuestHelperState("ch3densoktraitor") == 2 && Script.quest.getQuestHelperState("ch3anteport") == 2)
            {
                ScriptShadows.dialogue_add_question("#1350", "Land513_01");
            }
            if (Script.quest.getQuestHelperState("krek_lifted") == 1 && Script.quest.getQuestState("side_moon_3_104") == 11)
            {
                ScriptShadows.dialogue_add_question("#1351", "Lifted514_01");
            }
            // Checks the inventory rather than a quest state. No step in the Crown515 chain
            // removes the item, so the offer ends only when krek_crown goes to 2.
            if (Script.quest.getQuestHelperState("krek_crown") == 1 && ScriptShadows.has_item("special_serpentcrown"))
            {
                ScriptShadows.dialogue_add_question("#1352", "Crown515_01");
            }
            // These two tests are keyed to krek_conclave_counter, which End advances. Conclave516
            // is offered only while the counter is exactly 2, and Krek517 only while it is exactly
            // 3. Example: at 2 the hub shows Conclave516; one more exit through End makes it 3,
            // and the hub shows Krek517 instead.
            if (Script.quest.getQuestHelperState("krek_conclave") == 1 && Script.quest.getQuestHelperState("krek_conclave_counter") == 2)
            {
                ScriptShadows.dialogue_add_question("#1353", "Conclave516_01");
            }
            if (Script.quest.getQuestHelperState("krek_krek") == 1 && Script.quest.getQuestHelperState("krek_conclave_counter") == 3)
            {
                ScriptShadows.dialogue_add_question("#1354", "Krek517_01");
            }
            // Ziggurat57 needs main3_13 and main3_14 both above 1. Gate56_06 sets main3_13 to 2
            // and Dream55_07 sets main3_14 to 2, so finishing those two topics meets this test.
            // Its reply is added after Krek517's even though its number is lower.
            if (Script.quest.getQuestHelperState("krek_ziggurat") == 1 && Script.quest.getQuestState("main3_13") > 1 && Script.quest.getQuestState("main3_14") > 1)
            {
                ScriptShadows.dialogue_add_question("#1355", "Ziggurat57_01");
            }
            // Added without any condition, so the hub always has at least one reply: the exit
            // through Elsewhere51 to End.
            ScriptShadows.dialogue_add_question("#1356", "Elsewhere51_01");
        }
    }
    /// <summary>
    /// IntroFree_02 through IntroFree_08 form a straight chain, each adding a single "#111" reply
    /// to the next step. The last step hands over to Intro_01, where the IntroKill chain also
    /// arrives.
    /// </summary>
    public static void IntroFree_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1313");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_03");
    }
    public static void IntroFree_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1314");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_04");
    }
    public static void IntroFree_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1315");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_05");
    }
    public static void IntroFree_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1316");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_06");
    }
    public static void IntroFree_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1317");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_07");
    }
    public static void IntroFree_07()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1318");
        ScriptShadows.dialogue_add_question("#111", "IntroFree_08");
    }
    public static void IntroFree_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1319");
        ScriptShadows.dialogue_add_question("#111", "Intro_01");
    }
    /// <summary>
    /// First step of the path taken when angrykrek is not 2. It runs to IntroKill_05, which
    /// branches, and every branch rejoins at IntroKill_08.
    /// </summary>
    public static void IntroKill_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1301");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_03");
    }
    public static void IntroKill_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1302");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_04");
    }
    public static void IntroKill_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1303");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_05");
    }
    public static void IntroKill_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1304");
        // The branches are tested in order, so main3_9 above 5 wins over the seal flag. Example:
        // main3_9 at 6 goes to IntroKill_06A whatever ch3moonhowlerseal is; at 5 with the seal
        // flag at 2 it goes to IntroKill_06B; with neither condition it skips straight to
        // IntroKill_08.
        if (Script.quest.getQuestState("main3_9") > 5)
        {
            ScriptShadows.dialogue_add_question("#111", "IntroKill_06A");
        }
        else if (Script.quest.getQuestHelperState("ch3moonhowlerseal") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "IntroKill_06B");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "IntroKill_08");
        }
    }
    /// <summary>
    /// IntroKill_06A/07A and IntroKill_06B/07B are two-line detours: a player line, then an actor
    /// line, then IntroKill_08.
    /// </summary>
    public static void IntroKill_06A()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1305");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_07A");
    }
    public static void IntroKill_07A()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1307");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_08");
    }
    public static void IntroKill_06B()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1306");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_07B");
    }
    public static void IntroKill_07B()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1308");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_08");
    }
    public static void IntroKill_08()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1309");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_09");
    }
    public static void IntroKill_09()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1310");
        ScriptShadows.dialogue_add_question("#111", "IntroKill_10");
    }
    /// <summary>
    /// Last IntroKill step; like IntroFree_08, it replies to Intro_01.
    /// </summary>
    public static void IntroKill_10()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1311");
        ScriptShadows.dialogue_add_question("#111", "Intro_01");
    }
    /// <summary>
    /// The one step with three different replies. The first two both lead to Intro_02. The third
    /// goes through Intro_02C01 and Intro_02C02 straight to Intro_04, skipping Intro_02 and
    /// Intro_03.
    /// </summary>
    public static void Intro_01()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1320");
        ScriptShadows.dialogue_add_question("#1321", "Intro_02A01");
        ScriptShadows.dialogue_add_question("#1322", "Intro_02B01");
        ScriptShadows.dialogue_add_question("#1323", "Intro_02C01");
    }
    public static void Intro_02A01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1324");
        ScriptShadows.dialogue_add_question("#111", "Intro_02");
    }
    public static void Intro_02B01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1325");
        ScriptShadows.dialogue_add_question("#111", "Intro_02");
    }
    public static void Intro_02C01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1326");
        ScriptShadows.dialogue_add_question("#111", "Intro_02C02");
    }
    /// <summary>
    /// Joins the main intro at Intro_04, past the Intro_02 and Intro_03 lines that the other two
    /// choices pass through.
    /// </summary>
    public static void Intro_02C02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1327");
        ScriptShadows.dialogue_add_question("#111", "Intro_04");
    }
    public static void Intro_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1328");
        ScriptShadows.dialogue_add_question("#111", "Intro_03");
    }
    public static void Intro_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1329");
        ScriptShadows.dialogue_add_question("#111", "Intro_04");
    }
    public static void Intro_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1330");
        ScriptShadows.dialogue_add_question("#111", "Intro_05");
    }
    public static void Intro_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1331");
        // Intro_06 is an extra actor line shown only when ch3demon is 2; both cases continue at
        // Intro_07.
        if (Script.quest.getQuestHelperState("ch3demon") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "Intro_06");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Intro_07");
        }
    }
    public static void Intro_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1332");
        ScriptShadows.dialogue_add_question("#111", "Intro_07");
    }
    public static void Intro_07()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1333");
        ScriptShadows.dialogue_add_question("#111", "Intro_08");
    }
    public static void Intro_08()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1334");
        ScriptShadows.dialogue_add_question("#111", "Start");
    }
    /// <summary>
    /// Exit path: a player line, then a random parting line, then End. This step and Ziggurat57_10
    /// are the steps here whose replies reach End.
    /// </summary>
    public static void Elsewhere51_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1452");
        ScriptShadows.dialogue_add_question("#111", "Elsewhere51_01a");
    }
    public static void Elsewhere51_01a()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        // Same pattern as the greeting pick in Start: index 1 to 3 selects "#1357" to "#1359",
        // each in its own if.
        int partingLineIndex = ScriptShadows.random(1, 3);
        if (partingLineIndex == 1)
        {
            ScriptShadows.dialogue_init("#100087", "#1357");
        }
        if (partingLineIndex == 2)
        {
            ScriptShadows.dialogue_init("#100087", "#1358");
        }
        if (partingLineIndex == 3)
        {
            ScriptShadows.dialogue_init("#100087", "#1359");
        }
        // End closes the dialogue and moves krek_conclave_counter up by at most one, so each exit
        // through this step can change which of Conclave516 or Krek517 the hub offers.
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    /// <summary>
    /// Each topic chain below has the same shape: a few steps joined by "#111" replies, then a last
    /// step that replies to Start and sets the topic's helper state to 2, along with any flags that
    /// open other topics.
    /// </summary>
    public static void Crucible52_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1360");
        ScriptShadows.dialogue_add_question("#111", "Crucible52_02");
    }
    public static void Crucible52_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1361");
        ScriptShadows.dialogue_add_question("#111", "Crucible52_03");
    }
    public static void Crucible52_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1362");
        ScriptShadows.dialogue_add_question("#111", "Crucible52_04");
    }
    public static void Crucible52_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1363");
        ScriptShadows.dialogue_add_question("#111", "Crucible52_05");
    }
    public static void Crucible52_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1364");
        ScriptShadows.dialogue_add_question("#111", "Start");
        // krek_crucible at 2 removes this topic from the hub; ch3nowolfknows at 2 meets the second
        // condition for Wolf53.
        Script.quest.setQuestHelperState("krek_crucible", 2);
        Script.quest.setQuestHelperState("ch3nowolfknows", 2);
    }
    public static void Wolf53_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1365");
        ScriptShadows.dialogue_add_question("#111", "Wolf53_02");
    }
    public static void Wolf53_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1366");
        ScriptShadows.dialogue_add_question("#111", "Wolf53_03");
    }
    public static void Wolf53_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1367");
        ScriptShadows.dialogue_add_question("#111", "Wolf53_04");
    }
    public static void Wolf53_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1368");
        ScriptShadows.dialogue_add_question("#111", "Wolf53_05");
    }
    public static void Wolf53_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1369");
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Closes Wolf53 and meets the ch3notinworld condition for World54 in Start.
        Script.quest.setQuestHelperState("krek_wolf", 2);
        Script.quest.setQuestHelperState("ch3notinworld", 2);
    }
    public static void World54_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1370");
        ScriptShadows.dialogue_add_question("#111", "World54_02");
    }
    public static void World54_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1371");
        ScriptShadows.dialogue_add_question("#111", "World54_03");
    }
    public static void World54_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1372");
        ScriptShadows.dialogue_add_question("#111", "World54_04");
    }
    public static void World54_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1373");
        ScriptShadows.dialogue_add_question("#111", "Start");
        // ch3gateofdreams at 2 meets the second condition of both Dream55 and Gate56.
        Script.quest.setQuestHelperState("krek_world", 2);
        Script.quest.setQuestHelperState("ch3gateofdreams", 2);
    }
    public static void Dream55_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1374");
        ScriptShadows.dialogue_add_question("#111", "Dream55_02");
    }
    public static void Dream55_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1375");
        ScriptShadows.dialogue_add_question("#111", "Dream55_03");
    }
    public static void Dream55_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1376");
        ScriptShadows.dialogue_add_question("#111", "Dream55_04");
    }
    public static void Dream55_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1377");
        ScriptShadows.dialogue_add_question("#111", "Dream55_05");
    }
    public static void Dream55_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1378");
        ScriptShadows.dialogue_add_question("#111", "Dream55_06");
    }
    public static void Dream55_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1379");
        ScriptShadows.dialogue_add_question("#111", "Dream55_07");
    }
    public static void Dream55_07()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1380");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_dream", 2);
        // Sets a quest state rather than a helper state: main3_14 at 2 meets the "above 1" test
        // for Ziggurat57 in Start.
        Script.quest.setQuestState("main3_14", 2);
    }
    public static void Gate56_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1381");
        ScriptShadows.dialogue_add_question("#111", "Gate56_02");
    }
    public static void Gate56_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1382");
        ScriptShadows.dialogue_add_question("#111", "Gate56_03");
    }
    public static void Gate56_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1383");
        ScriptShadows.dialogue_add_question("#111", "Gate56_04");
    }
    public static void Gate56_04()
    {
        ScriptShadows.follow_player();
        // The player line depends on side_moon_3_104 being exactly 4; any other value, higher or
        // lower, gives "#1385". Both cases continue at Gate56_05.
        if (Script.quest.getQuestState("side_moon_3_104") == 4)
        {
            ScriptShadows.dialogue_init("#100049", "#1384");
        }
        else
        {
            ScriptShadows.dialogue_init("#100049", "#1385");
        }
        ScriptShadows.dialogue_add_question("#111", "Gate56_05");
    }
    public static void Gate56_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1386");
        ScriptShadows.dialogue_add_question("#111", "Gate56_06");
    }
    public static void Gate56_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1387");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_gate", 2);
        // main3_13 at 2 is the other half of the Ziggurat57 condition. Here setQuestActive is also
        // called, which Dream55_07 does not do for main3_14.
        Script.quest.setQuestState("main3_13", 2);
        Script.quest.setQuestActive("main3_13", true);
    }
    /// <summary>
    /// Four player lines in a row before the actor answers, leading to the portal sequence that
    /// starts in Ziggurat57_08.
    /// </summary>
    public static void Ziggurat57_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1388");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_02");
    }
    public static void Ziggurat57_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1389");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_03");
    }
    public static void Ziggurat57_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1390");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_04");
    }
    public static void Ziggurat57_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1391");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_05");
    }
    public static void Ziggurat57_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1392");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_06");
    }
    public static void Ziggurat57_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1393");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_07");
    }
    public static void Ziggurat57_07()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1394");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_08");
    }
    /// <summary>
    /// Adds no reply. The dialogue is hidden and the coroutine below takes over; it shows the
    /// dialogue again and calls Ziggurat57_09 itself when the sequence ends.
    /// </summary>
    public static void Ziggurat57_08()
    {
        Script.dialogue.hideDialogue();
        // Calling SpawnZigguratPortal() only creates the iterator, and none of its body runs until
        // DoCoroutine drives it. Its waits therefore pause only the sequence, and the lines below
        // run without waiting for them.
        Game.DoCoroutine(SpawnZigguratPortal());
        // These states are set right after the coroutine is started, before its waits have passed,
        // so ch3anteport, which Land513 needs, is already 2 while the portal sequence plays.
        Script.quest.setQuestHelperState("krek_ziggurat", 2);
        Script.quest.setQuestHelperState("ch3anteport", 2);
    }
    /// <summary>
    /// Timed sequence of about four seconds in all (waits of 1, 1 and 2 seconds). The actor faces
    /// the portal point, the camera moves there, the actor barks and casts, then the travel point's
    /// interaction is enabled and the portal effect spawned, and finally the dialogue returns.
    /// </summary>
    public static IEnumerator SpawnZigguratPortal()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        Script.actor.actorLookatHelper("ch3_dur_krek", "ziggurat_portal_point");
        yield return new WaitForSeconds(1f);
        Script.camera.cameraFollow("ziggurat_portal_point");
        Script.showBark("ch3_dur_krek", 1395, 2f, VoiceoverManager.Priority.High);
        Script.actor.cast("ch3_dur_krek", "krek_portal_summon", null);
        yield return new WaitForSeconds(1f);
        // The travel point is enabled in the same step as the portal effect spawns, one second
        // after the cast.
        ScriptShadows.enable_interaction("ch3_con_travelpoint_ziggurat");
        Script.fx.spawnFX("fx_ziggurat_portal_spawner", "ziggurat_portal_point", false);
        yield return new WaitForSeconds(2f);
        // The dialogue must be shown again before Ziggurat57_09 fills it, because Ziggurat57_08
        // hid it. Ziggurat57_09 is called directly because no reply was offered that could lead
        // there.
        Script.dialogue.showDialogue();
        Ziggurat57_09();
    }
    public static void Ziggurat57_09()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1396");
        ScriptShadows.dialogue_add_question("#111", "Ziggurat57_10");
    }
    /// <summary>
    /// The reply added here leads to End, which advances "krek_conclave_counter" by its one step.
    /// </summary>
    public static void Ziggurat57_10()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1397");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void Demon58_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1398");
        ScriptShadows.dialogue_add_question("#111", "Demon58_02");
    }
    public static void Demon58_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1399");
        ScriptShadows.dialogue_add_question("#111", "Demon58_03");
    }
    public static void Demon58_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1401");
        ScriptShadows.dialogue_add_question("#111", "Demon58_04");
    }
    public static void Demon58_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1402");
        ScriptShadows.dialogue_add_question("#111", "Demon58_05");
    }
    public static void Demon58_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1403");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_demon", 2);
        // ch3krekdemon at 2 is the condition Believe59 needs besides its own flag.
        Script.quest.setQuestHelperState("ch3krekdemon", 2);
    }
    public static void Believe59_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1404");
        ScriptShadows.dialogue_add_question("#111", "Believe59_02");
    }
    public static void Believe59_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1405");
        ScriptShadows.dialogue_add_question("#111", "Believe59_03");
    }
    public static void Believe59_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1406");
        ScriptShadows.dialogue_add_question("#111", "Believe59_04");
    }
    public static void Believe59_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1407");
        ScriptShadows.dialogue_add_question("#111", "Believe59_05");
    }
    public static void Believe59_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1408");
        ScriptShadows.dialogue_add_question("#111", "Believe59_06");
    }
    public static void Believe59_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1409");
        ScriptShadows.dialogue_add_question("#111", "Believe59_07");
    }
    public static void Believe59_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1410");
        ScriptShadows.dialogue_add_question("#111", "Believe59_08");
    }
    public static void Believe59_08()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1411");
        ScriptShadows.dialogue_add_question("#111", "Believe59_09");
    }
    public static void Believe59_09()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1412");
        ScriptShadows.dialogue_add_question("#111", "Believe59_10");
    }
    public static void Believe59_10()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1413");
        ScriptShadows.dialogue_add_question("#111", "Believe59_11");
    }
    public static void Believe59_11()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1414");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_believe", 2);
        Script.quest.setQuestHelperState("ch3prophecy", 2);
    }
    public static void Curse510_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1415");
        ScriptShadows.dialogue_add_question("#111", "Curse510_02");
    }
    public static void Curse510_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1416");
        ScriptShadows.dialogue_add_question("#111", "Curse510_03");
    }
    public static void Curse510_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1417");
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Only krek_curse changes. side_moon_3_104 is left as it is, so Lifted514 still waits for
        // that quest to reach 11.
        Script.quest.setQuestHelperState("krek_curse", 2);
    }
    public static void Shaman511_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1418");
        ScriptShadows.dialogue_add_question("#111", "Shaman511_02");
    }
    public static void Shaman511_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1419");
        ScriptShadows.dialogue_add_question("#111", "Shaman511_03");
    }
    public static void Shaman511_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1420");
        ScriptShadows.dialogue_add_question("#111", "Shaman511_04");
    }
    public static void Shaman511_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1421");
        ScriptShadows.dialogue_add_question("#111", "Shaman511_05");
    }
    public static void Shaman511_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1422");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_shaman", 2);
        Script.quest.setQuestHelperState("ch3densok", 2);
        Script.quest.setQuestHelperState("ch3krekdensok", 2);
        // Raises side_chant_3_103 to 4 but never lowers it. Example: at 2 or 3 it becomes 4; at 4
        // or above, such as 5, it is left as it is.
        if (Script.quest.getQuestState("side_chant_3_103") < 4)
        {
            Script.quest.setQuestState("side_chant_3_103", 4);
        }
    }
    public static void Burden512_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1423");
        ScriptShadows.dialogue_add_question("#111", "Burden512_02");
    }
    public static void Burden512_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1424");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_burden", 2);
    }
    public static void Land513_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1425");
        ScriptShadows.dialogue_add_question("#111", "Land513_02");
    }
    public static void Land513_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1426");
        ScriptShadows.dialogue_add_question("#111", "Land513_03");
    }
    public static void Land513_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1427");
        ScriptShadows.dialogue_add_question("#111", "Land513_04");
    }
    public static void Land513_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1428");
        ScriptShadows.dialogue_add_question("#111", "Land513_05");
    }
    public static void Land513_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1429");
        ScriptShadows.dialogue_add_question("#111", "Land513_06");
    }
    public static void Land513_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1430");
        ScriptShadows.dialogue_add_question("#111", "Land513_07");
    }
    public static void Land513_07()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1431");
        ScriptShadows.dialogue_add_question("#111", "Land513_08");
    }
    public static void Land513_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1432");
        ScriptShadows.dialogue_add_question("#111", "Land513_09");
    }
    public static void Land513_09()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1433");
        ScriptShadows.dialogue_add_question("#111", "Land513_10");
    }
    public static void Land513_10()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1434");
        ScriptShadows.dialogue_add_question("#111", "Land513_11");
    }
    public static void Land513_11()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1435");
        ScriptShadows.dialogue_add_question("#111", "Land513_12");
    }
    public static void Land513_12()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1436");
        ScriptShadows.dialogue_add_question("#111", "Land513_13");
    }
    public static void Land513_13()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1437");
        ScriptShadows.dialogue_add_question("#111", "Land513_14");
    }
    public static void Land513_14()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1438");
        ScriptShadows.dialogue_add_question("#111", "Land513_15");
        // krek_land goes to 2 on this line, one step before the cutscene, so the topic counts as
        // heard as soon as this line is shown.
        Script.quest.setQuestHelperState("krek_land", 2);
    }
    public static void Land513_15()
    {
        // Starts the exit cutscene. No reply is added; ScriptShadows.wait calls Land513_16 by
        // class and method name after 2 seconds. Controls and cutscene skipping stay disabled
        // until Land513_17 turns them back on, so the disables here and the enables there form a
        // pair.
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2f, "dialogue_krek_conclave_start", "Land513_16");
    }
    public static void Land513_16()
    {
        ScriptShadows.follow_player();
        // The actor is disabled between the fade_in call in Land513_15 and the fade_out call
        // below, so it is removed while that transition runs; follow_player is called both before
        // and after the disable.
        ScriptShadows.disable_actor("ch3_dur_krek");
        ScriptShadows.follow_player();
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(2f, "dialogue_krek_conclave_start", "Land513_17");
    }
    public static void Land513_17()
    {
        // Undoes the two disables from Land513_15 before closing the dialogue. This exit does not
        // go through End, so krek_conclave_counter is not advanced on this path.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.dialogue.endDialogue(true);
        // Finishes side_chant_3_103 with 7 and grants 25000 experience. The chain leading here is
        // offered only while krek_land is 1, and Land513_14 has already set it to 2, so the hub
        // does not offer this reward again.
        Script.quest.setQuestFinished("side_chant_3_103", 7);
        ScriptShadows.add_exp(25000uL);
    }
    public static void Lifted514_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1439");
        ScriptShadows.dialogue_add_question("#111", "Lifted514_02");
    }
    public static void Lifted514_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1440");
        ScriptShadows.dialogue_add_question("#111", "Lifted514_03");
    }
    public static void Lifted514_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1441");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_lifted", 2);
    }
    public static void Crown515_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1442");
        ScriptShadows.dialogue_add_question("#111", "Crown515_02");
    }
    public static void Crown515_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1443");
        ScriptShadows.dialogue_add_question("#111", "Crown515_03");
    }
    public static void Crown515_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1444");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_crown", 2);
    }
    public static void Conclave516_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1445");
        ScriptShadows.dialogue_add_question("#111", "Conclave516_02");
    }
    public static void Conclave516_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1446");
        ScriptShadows.dialogue_add_question("#111", "Conclave516_03");
    }
    public static void Conclave516_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1447");
        ScriptShadows.dialogue_add_question("#111", "Conclave516_04");
    }
    public static void Conclave516_04()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1448");
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Closes krek_conclave but leaves the counter as it is; in this class only exits through
        // End move the counter on to 3, where Krek517 is offered.
        Script.quest.setQuestHelperState("krek_conclave", 2);
    }
    public static void Krek517_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1449");
        ScriptShadows.dialogue_add_question("#111", "Krek517_02");
    }
    public static void Krek517_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1450");
        ScriptShadows.dialogue_add_question("#111", "Krek517_03");
    }
    public static void Krek517_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1451");
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("krek_krek", 2);
    }
    /// <summary>
    /// Closes the dialogue, then moves krek_conclave_counter up one step: 1 to 2, 2 to 3, 3 to 4.
    /// Any other value, including 0 or 4, is left unchanged.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // The returns limit each call to one step. Without them, a counter of 1 would become 2,
        // match the next test and become 3, then become 4 in the same call.
        if (Script.quest.getQuestHelperState("krek_conclave_counter") == 1)
        {
            Script.quest.setQuestHelperState("krek_conclave_counter", 2);
            return;
        }
        if (Script.quest.getQuestHelperState("krek_conclave_counter") == 2)
        {
            Script.quest.setQuestHelperState("krek_conclave_counter", 3);
            return;
        }
        // No return is needed because this is the last test. At 4, Start offers neither
        // Conclave516 nor Krek517.
        if (Script.quest.getQuestHelperState("krek_conclave_counter") == 3)
        {
            Script.quest.setQuestHelperState("krek_conclave_counter", 4);
        }
    }
}
