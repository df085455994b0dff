/*
 * Runs a branching conversation with the hermit actor, where each public static method is one
 * step: it calls follow_actor or follow_player for the speaker, shows one line through
 * dialogue_init, and adds one or more options whose second argument names the method in this class
 * to run next. Start picks the entry path from quest helper flags and from whether the player is
 * Zaar; the Zaar path leads to MainChoice, a topic menu that lists a topic only while its helper
 * flag is 1 and its other conditions hold. Most topic chains set their own flag to 2, which drops
 * them from the menu, and many also set a flag that unlocks a later topic, before handing control
 * back through MainChoiceStart. Conversations close in End, HermitFirst_End, HermitSecond_End or
 * NotZaar_End, each of which calls Script.dialogue.endDialogue. Steps are linked by name strings,
 * so renaming a method means updating every string that points at it.
 */
using UnityEngine;

/// <summary>
/// Every member is a public static step method and there are no fields, so all lasting state lives
/// in Script.quest, Script.karma and the items reached through ScriptShadows.
/// </summary>
public class dialogue_densok
{
    /// <summary>
    /// When ch3darkspasm is 2 the conversation is a fixed hermit scene with no topic menu:
    /// HermitFirst runs while ch3hermit is 1, and HermitSecond runs for any other ch3hermit value.
    /// Otherwise a player identified as Zaar gets a random greeting and the menu, and anyone else
    /// gets the short NotZaar chain, which ends the dialogue.
    /// </summary>
    public static void Start()
    {
        if (Script.quest.getQuestHelperState("ch3darkspasm") == 2)
        {
            if (Script.quest.getQuestHelperState("ch3hermit") == 1)
            {
                ScriptShadows.follow_actor("ch3_hc_hermit");
                ScriptShadows.dialogue_init("#100056", "#6350");
                ScriptShadows.dialogue_add_question("#111", "HermitFirst_02");
            }
            else
            {
                ScriptShadows.follow_actor("ch3_hc_hermit");
                ScriptShadows.dialogue_init("#100056", "#6351");
                ScriptShadows.dialogue_add_question("#111", "HermitSecond_02");
            }
        }
        else
        {
            // is_player("Zaar") decides between the topic menu and the closed NotZaar chain.
            if (ScriptShadows.is_player("Zaar"))
            {
                ScriptShadows.follow_actor("ch3_hc_hermit");
                // random(1, 3) chooses among three greetings: 1, 2 and 3 map to #6350, #6351 and
                // #6357. The MainChoice option is added after the checks whatever value came back.
                // MainChoiceStart repeats this block, so a change to the greeting set belongs in
                // both places.
                int greetingIndex = ScriptShadows.random(1, 3);
                if (greetingIndex == 1)
                {
                    ScriptShadows.dialogue_init("#100056", "#6350");
                }
                if (greetingIndex == 2)
                {
                    ScriptShadows.dialogue_init("#100056", "#6351");
                }
                if (greetingIndex == 3)
                {
                    ScriptShadows.dialogue_init("#100056", "#6357");
                }
                ScriptShadows.dialogue_add_question("#111", "MainChoice");
            }
            else
            {
                ScriptShadows.follow_actor("ch3_hc_hermit");
                ScriptShadows.dialogue_init("#100056", "#6350");
                ScriptShadows.dialogue_add_question("#111", "NotZaar_02");
            }
        }
    }

    /// <summary>
    /// Every topic chain returns here. It greets again with the same three-way random pick as the
    /// Zaar branch of Start and offers only the continue option into MainChoice, so the menu is
    /// rebuilt from the current quest state on each return.
    /// </summary>
    public static void MainChoiceStart()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        int greetingIndex = ScriptShadows.random(1, 3);
        if (greetingIndex == 1)
        {
            ScriptShadows.dialogue_init("#100056", "#6350");
        }
        if (greetingIndex == 2)
        {
            ScriptShadows.dialogue_init("#100056", "#6351");
        }
        if (greetingIndex == 3)
        {
            ScriptShadows.dialogue_init("#100056", "#6357");
        }
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
    }

    /// <summary>
    /// Topic menu. It shows one of five random idle lines, then adds an option for each topic whose
    /// gate holds, in the order written, and always adds Go1014_01 last so the menu always has a
    /// way out. The gates follow one pattern: a hermit_* helper flag at 1 means the topic is still
    /// open, and the topic chain sets it to 2, which hides it on the next rebuild.
    /// </summary>
    public static void MainChoice()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        // Values 1 to 5 map one-to-one onto the idle lines #6358 to #6362.
        int idleLineIndex = ScriptShadows.random(1, 5);
        if (idleLineIndex == 1)
        {
            ScriptShadows.dialogue_init("#100056", "#6358");
        }
        if (idleLineIndex == 2)
        {
            ScriptShadows.dialogue_init("#100056", "#6359");
        }
        if (idleLineIndex == 3)
        {
            ScriptShadows.dialogue_init("#100056", "#6360");
        }
        if (idleLineIndex == 4)
        {
            ScriptShadows.dialogue_init("#100056", "#6361");
        }
        if (idleLineIndex == 5)
        {
            ScriptShadows.dialogue_init("#100056", "#6362");
        }
        // Elder is the first topic in the unlock chain and depends only on its own flag.
        if (Script.quest.getQuestHelperState("hermit_elder") == 1)
        {
            ScriptShadows.dialogue_add_question("#6363", "Elder103_01");
        }
        // Chant and ChantHelp both need ch3endlesschant at 2, which Elder103_03 sets, so neither
        // appears before the Elder topic has been finished. ChantHelp is keyed to the quest state
        // side_chant_3_103 being 1 rather than to a hermit flag; ChantHelp105_B04 moves that state
        // to 2 to hide the topic, while backing out through ChantHelp105_C01 leaves it at 1 and
        // the topic stays offered.
        if (Script.quest.getQuestHelperState("hermit_chant") == 1 && Script.quest.getQuestHelperState("ch3endlesschant") == 2)
        {
            ScriptShadows.dialogue_add_question("#6364", "Chant104_01");
        }
        if (Script.quest.getQuestHelperState("ch3endlesschant") == 2 && Script.quest.getQuestState("side_chant_3_103") == 1)
        {
            ScriptShadows.dialogue_add_question("#6365", "ChantHelp105_01");
        }
        // ch3ancestralmoon is set to 2 by SpasmEnd108_04 and ch3ancestralmoon2 by Spirits109_05,
        // so SpasmEnd, Spirits and SpiritsStart unlock one after another.
        if (Script.quest.getQuestHelperState("hermit_spasmend") == 1 && Script.quest.getQuestHelperState("ch3spasmended") == 2)
        {
            ScriptShadows.dialogue_add_question("#6366", "SpasmEnd108_01");
        }
        if (Script.quest.getQuestHelperState("hermit_spirits") == 1 && Script.quest.getQuestHelperState("ch3ancestralmoon") == 2)
        {
            ScriptShadows.dialogue_add_question("#6367", "Spirits109_01");
        }
        if (Script.quest.getQuestHelperState("hermit_spiritsstart") == 1 && Script.quest.getQuestHelperState("ch3ancestralmoon2") == 2)
        {
            ScriptShadows.dialogue_add_question("#6368", "SpiritsStart1010_01");
        }
        // The three totem-stage topics split side_moon_3_104 into ranges that don't overlap:
        // exactly 3 for Totem01, 4 through 10 for Totem03, and exactly 11 for SpiritsEnd. For
        // example a state of 7 can offer only Totem03, and only while hermit_totem03 is still 1.
        if (Script.quest.getQuestHelperState("hermit_totem01") == 1 && Script.quest.getQuestState("side_moon_3_104") == 3)
        {
            ScriptShadows.dialogue_add_question("#6369", "Totem01_1011_01");
        }
        if (Script.quest.getQuestHelperState("hermit_totem03") == 1 && Script.quest.getQuestState("side_moon_3_104") >= 4 && Script.quest.getQuestState("side_moon_3_104") < 11)
        {
            ScriptShadows.dialogue_add_question("#6371", "Totem03_1011_01");
        }
        if (Script.quest.getQuestHelperState("hermit_spiritsend") == 1 && Script.quest.getQuestState("side_moon_3_104") == 11)
        {
            ScriptShadows.dialogue_add_question("#6373", "SpiritsEnd1013_01");
        }
        if (Script.quest.getQuestHelperState("hermit_densok") == 1 && Script.quest.getQuestHelperState("ch3densok") == 2)
        {
            ScriptShadows.dialogue_add_question("#6374", "Densok1015_01");
        }
        // Unlike the other gates, this one checks inventory: the topic shows while the player
        // holds special_serpentcrown and hermit_serpentcrown is 1. SerpentCrown1016_05 sets
        // crowndoom to 2, which opens the CrownDoom gate below.
        if (Script.quest.getQuestHelperState("hermit_serpentcrown") == 1 && ScriptShadows.has_item("special_serpentcrown"))
        {
            ScriptShadows.dialogue_add_question("#6375", "SerpentCrown1016_01");
        }
        if (Script.quest.getQuestHelperState("hermit_crowndoom") == 1 && Script.quest.getQuestHelperState("crowndoom") == 2)
        {
            ScriptShadows.dialogue_add_question("#6376", "CrownDoom1017_01");
        }
        // DensokLeave needs krek_land at 2 in addition to its own flag.
        if (Script.quest.getQuestHelperState("hermit_densokleave") == 1 && Script.quest.getQuestHelperState("krek_land") == 2)
        {
            ScriptShadows.dialogue_add_question("#6377", "DensokLeave1018_01");
        }
        // Added with no condition and last; this is the only path from the menu to End.
        ScriptShadows.dialogue_add_question("#6378", "Go1014_01");
    }

    /// <summary>
    /// First of six hermit lines in the first-meeting chain; each step only shows a line and links
    /// to the next, ending in HermitFirst_End.
    /// </summary>
    public static void HermitFirst_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6351");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_03");
    }

    public static void HermitFirst_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6352");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_04");
    }

    public static void HermitFirst_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6353");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_05");
    }

    public static void HermitFirst_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6354");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_06");
    }

    public static void HermitFirst_06()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6355");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_07");
    }

    /// <summary>
    /// The closing line of the first meeting focuses a different actor, ch3_bc_ataka, with speaker
    /// #100054, instead of the hermit.
    /// </summary>
    public static void HermitFirst_07()
    {
        ScriptShadows.follow_actor("ch3_bc_ataka");
        ScriptShadows.dialogue_init("#100054", "#6350");
        ScriptShadows.dialogue_add_question("#111", "HermitFirst_End");
    }

    /// <summary>
    /// Closes the first-meeting scene and records it. With ch3hermit at 2, later Start calls made
    /// while ch3darkspasm is 2 take the HermitSecond branch instead.
    /// </summary>
    public static void HermitFirst_End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestHelperState("ch3hermit", 2);
        // ch3_hc_crystal becomes interactable only once the first meeting has played through to
        // here.
        ScriptShadows.enable_interaction("ch3_hc_crystal");
        // Each main quest moves from 2 to 3 only if it is at 2 right now; any other value is left
        // alone, so running this step again cannot push a quest backwards or skip a stage.
        if (Script.quest.getQuestState("main3_6") == 2)
        {
            Script.quest.setQuestState("main3_6", 3);
        }
        if (Script.quest.getQuestState("main3_7") == 2)
        {
            Script.quest.setQuestState("main3_7", 3);
        }
    }

    /// <summary>
    /// Repeat-visit chain while ch3darkspasm is 2: two hermit lines, then HermitSecond_End closes
    /// the dialogue without touching quest state, so the chain can replay on every visit.
    /// </summary>
    public static void HermitSecond_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6356");
        ScriptShadows.dialogue_add_question("#111", "HermitSecond_03");
    }

    public static void HermitSecond_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6351");
        ScriptShadows.dialogue_add_question("#111", "HermitSecond_End");
    }

    public static void HermitSecond_End()
    {
        Script.dialogue.endDialogue(true);
    }

    /// <summary>
    /// Non-Zaar chain: two hermit lines after the greeting from Start, then NotZaar_End closes the
    /// dialogue; the topic menu is never reached on this path.
    /// </summary>
    public static void NotZaar_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6351");
        ScriptShadows.dialogue_add_question("#111", "NotZaar_03");
    }

    public static void NotZaar_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6357");
        ScriptShadows.dialogue_add_question("#111", "NotZaar_End");
    }

    public static void NotZaar_End()
    {
        Script.dialogue.endDialogue(true);
    }

    /// <summary>
    /// Elder topic. Lines with speaker #100049 are preceded by follow_player, and hermit lines by
    /// follow_actor on ch3_hc_hermit; every topic chain below keeps this pairing.
    /// </summary>
    public static void Elder103_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6380");
        ScriptShadows.dialogue_add_question("#111", "Elder103_02");
    }

    public static void Elder103_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6381");
        ScriptShadows.dialogue_add_question("#111", "Elder103_03");
    }

    public static void Elder103_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6382");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // hermit_elder at 2 hides this topic, and ch3endlesschant at 2 opens both the Chant and
        // ChantHelp gates in MainChoice. Both flags are set while this last line is shown, before
        // the continue option is picked.
        Script.quest.setQuestHelperState("hermit_elder", 2);
        Script.quest.setQuestHelperState("ch3endlesschant", 2);
    }

    public static void Chant104_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6383");
        ScriptShadows.dialogue_add_question("#111", "Chant104_02");
    }

    public static void Chant104_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6384");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // Only hermit_chant changes here, so the ChantHelp topic, which depends on ch3endlesschant
        // and side_chant_3_103, is not affected.
        Script.quest.setQuestHelperState("hermit_chant", 2);
    }

    /// <summary>
    /// Entry to the ChantHelp topic. While ch3chantbail is 1, an extra hermit line,
    /// ChantHelp105_01B, runs before the three-way choice; any other value goes straight to
    /// ChantHelp105_02. ChantHelp105_C01 sets ch3chantbail to 2, so after one back-out a later
    /// return skips that extra line.
    /// </summary>
    public static void ChantHelp105_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6385");
        if (Script.quest.getQuestHelperState("ch3chantbail") == 1)
        {
            ScriptShadows.dialogue_add_question("#111", "ChantHelp105_01B");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "ChantHelp105_02");
        }
    }

    public static void ChantHelp105_01B()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6386");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_02");
    }

    /// <summary>
    /// Three-way branch: A adds mercy and then joins B, B leads to the quest update, and C backs
    /// out to the menu.
    /// </summary>
    public static void ChantHelp105_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6387");
        ScriptShadows.dialogue_add_question("#6388", "ChantHelp105_A01");
        ScriptShadows.dialogue_add_question("#6389", "ChantHelp105_B01");
        ScriptShadows.dialogue_add_question("#6390", "ChantHelp105_C01");
    }

    /// <summary>
    /// Backing out leaves side_chant_3_103 at 1, so MainChoice keeps offering this topic; only
    /// ch3chantbail changes.
    /// </summary>
    public static void ChantHelp105_C01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6399");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        Script.quest.setQuestHelperState("ch3chantbail", 2);
    }

    /// <summary>
    /// Branch A is branch B with extra steps in front. It merges into ChantHelp105_B01 from
    /// ChantHelp105_A04, so its outcome differs from B only by the mercy increase.
    /// </summary>
    public static void ChantHelp105_A01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6391");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_A02");
    }

    public static void ChantHelp105_A02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6392");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_A03");
        // increaseMercy runs as soon as this step is shown, once per pass through branch A;
        // neither branch B nor branch C calls it.
        Script.karma.increaseMercy();
    }

    public static void ChantHelp105_A03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6393");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_A04");
    }

    public static void ChantHelp105_A04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6394");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_B01");
    }

    public static void ChantHelp105_B01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6395");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_B02");
    }

    public static void ChantHelp105_B02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6396");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_B03");
    }

    public static void ChantHelp105_B03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6397");
        ScriptShadows.dialogue_add_question("#111", "ChantHelp105_B04");
    }

    /// <summary>
    /// Last step for both A and B. Setting side_chant_3_103 to 2 removes ChantHelp from MainChoice,
    /// because its gate needs the state at 1.
    /// </summary>
    public static void ChantHelp105_B04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6398");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        Script.quest.setQuestState("side_chant_3_103", 2);
    }

    public static void SpasmEnd108_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6401");
        ScriptShadows.dialogue_add_question("#111", "SpasmEnd108_02");
    }

    public static void SpasmEnd108_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6402");
        ScriptShadows.dialogue_add_question("#111", "SpasmEnd108_03");
    }

    public static void SpasmEnd108_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6403");
        ScriptShadows.dialogue_add_question("#111", "SpasmEnd108_04");
    }

    public static void SpasmEnd108_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6404");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // hermit_spasmend at 2 hides this topic, and ch3ancestralmoon at 2 opens the Spirits109
        // gate.
        Script.quest.setQuestHelperState("hermit_spasmend", 2);
        Script.quest.setQuestHelperState("ch3ancestralmoon", 2);
    }

    public static void Spirits109_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6405");
        ScriptShadows.dialogue_add_question("#111", "Spirits109_02");
    }

    public static void Spirits109_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6406");
        ScriptShadows.dialogue_add_question("#111", "Spirits109_03");
    }

    public static void Spirits109_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6407");
        ScriptShadows.dialogue_add_question("#111", "Spirits109_04");
    }

    public static void Spirits109_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6408");
        ScriptShadows.dialogue_add_question("#111", "Spirits109_05");
    }

    public static void Spirits109_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6409");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // hermit_spirits at 2 hides this topic, and ch3ancestralmoon2 at 2 opens the
        // SpiritsStart1010 gate.
        Script.quest.setQuestHelperState("hermit_spirits", 2);
        Script.quest.setQuestHelperState("ch3ancestralmoon2", 2);
    }

    public static void SpiritsStart1010_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6410");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_02");
    }

    public static void SpiritsStart1010_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6411");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_03");
    }

    public static void SpiritsStart1010_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6412");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_04");
    }

    public static void SpiritsStart1010_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6413");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_05");
    }

    public static void SpiritsStart1010_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6414");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_06");
    }

    public static void SpiritsStart1010_06()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6415");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_07");
    }

    public static void SpiritsStart1010_07()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6416");
        ScriptShadows.dialogue_add_question("#111", "SpiritsStart1010_08");
    }

    /// <summary>
    /// Last line of the SpiritsStart topic. Besides hiding the topic, it sets the starting value of
    /// side_moon_3_104 from ch3_moontotem_takecounter.
    /// </summary>
    public static void SpiritsStart1010_08()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6417");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        Script.quest.setQuestHelperState("hermit_spiritsstart", 2);
        // Maps the counter onto a starting quest state: 1 gives 2, 2 gives 3, 3 gives 5, 4 gives
        // 7, and 5 gives 9, while any other value leaves side_moon_3_104 unchanged. For example, a
        // counter of 2 gives state 3, which opens the Totem01 topic; a counter of 4 gives 7,
        // inside the 4 to 10 range that gates Totem03.
        if (Script.quest.getQuestHelperState("ch3_moontotem_takecounter") == 1)
        {
            Script.quest.setQuestState("side_moon_3_104", 2);
        }
        else
        {
            if (Script.quest.getQuestHelperState("ch3_moontotem_takecounter") == 2)
            {
                Script.quest.setQuestState("side_moon_3_104", 3);
            }
            else
            {
                if (Script.quest.getQuestHelperState("ch3_moontotem_takecounter") == 3)
                {
                    Script.quest.setQuestState("side_moon_3_104", 5);
                }
                else
                {
                    if (Script.quest.getQuestHelperState("ch3_moontotem_takecounter") == 4)
                    {
                        Script.quest.setQuestState("side_moon_3_104", 7);
                    }
                    else
                    {
                        if (Script.quest.getQuestHelperState("ch3_moontotem_takecounter") == 5)
                        {
                            Script.quest.setQuestState("side_moon_3_104", 9);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// hermit_totem01 is set on the opening line rather than the last one, so the topic is spent as
    /// soon as it is chosen. The reply step is shared with Totem02_1011_01.
    /// </summary>
    public static void Totem01_1011_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6418");
        ScriptShadows.dialogue_add_question("#111", "Totem01_1011_02");
        Script.quest.setQuestHelperState("hermit_totem01", 2);
    }

    /// <summary>
    /// Shows the same line and reaches the same reply step as Totem01_1011_01, but marks
    /// hermit_totem02 instead.
    /// </summary>
    public static void Totem02_1011_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6418");
        ScriptShadows.dialogue_add_question("#111", "Totem01_1011_02");
        Script.quest.setQuestHelperState("hermit_totem02", 2);
    }

    public static void Totem01_1011_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        // One of three replies, #6419 to #6421, for values 1 to 3; the return to MainChoiceStart
        // is added whichever value came back.
        int replyIndex = ScriptShadows.random(1, 3);
        if (replyIndex == 1)
        {
            ScriptShadows.dialogue_init("#100056", "#6419");
        }
        if (replyIndex == 2)
        {
            ScriptShadows.dialogue_init("#100056", "#6420");
        }
        if (replyIndex == 3)
        {
            ScriptShadows.dialogue_init("#100056", "#6421");
        }
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
    }

    /// <summary>
    /// As with Totem01, the flag is set on the first line; the reply step is shared with
    /// Totem04_1011_01.
    /// </summary>
    public static void Totem03_1011_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6422");
        ScriptShadows.dialogue_add_question("#111", "Totem03_1011_02");
        Script.quest.setQuestHelperState("hermit_totem03", 2);
    }

    public static void Totem04_1011_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6422");
        ScriptShadows.dialogue_add_question("#111", "Totem03_1011_02");
        Script.quest.setQuestHelperState("hermit_totem04", 2);
    }

    public static void Totem03_1011_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        // Three random replies, #6423 to #6425, for values 1 to 3, then back to the menu.
        int replyIndex = ScriptShadows.random(1, 3);
        if (replyIndex == 1)
        {
            ScriptShadows.dialogue_init("#100056", "#6423");
        }
        if (replyIndex == 2)
        {
            ScriptShadows.dialogue_init("#100056", "#6424");
        }
        if (replyIndex == 3)
        {
            ScriptShadows.dialogue_init("#100056", "#6425");
        }
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
    }

    /// <summary>
    /// SpiritsEnd topic, offered once side_moon_3_104 reaches 11; its last step gives a reward.
    /// </summary>
    public static void SpiritsEnd1013_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6426");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_02");
    }

    public static void SpiritsEnd1013_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6427");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_03");
    }

    public static void SpiritsEnd1013_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6428");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_04");
    }

    public static void SpiritsEnd1013_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6429");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_05");
    }

    public static void SpiritsEnd1013_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6430");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_06");
    }

    public static void SpiritsEnd1013_06()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6431");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_07");
    }

    public static void SpiritsEnd1013_07()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6432");
        ScriptShadows.dialogue_add_question("#111", "SpiritsEnd1013_08");
    }

    public static void SpiritsEnd1013_08()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        // The closing hermit line depends on side_chant_3_103: #6433 when it is exactly 3, and
        // #6434 for any other value, including the 5 and 6 that Densok1015_05 sets.
        if (Script.quest.getQuestState("side_chant_3_103") == 3)
        {
            ScriptShadows.dialogue_init("#100056", "#6433");
        }
        else
        {
            ScriptShadows.dialogue_init("#100056", "#6434");
        }
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // The ring is added each time this step runs. It doesn't repeat only because
        // hermit_spiritsend is set to 2 just below, while the menu gate needs 1.
        ScriptShadows.add_item("ring_leg_03", string.Empty, null, false);
        Script.quest.setQuestHelperState("hermit_spiritsend", 2);
    }

    /// <summary>
    /// Exit topic: a player line and a hermit farewell, then End.
    /// </summary>
    public static void Go1014_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6379");
        ScriptShadows.dialogue_add_question("#111", "Go1014_02");
    }

    public static void Go1014_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6351");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void Densok1015_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6435");
        ScriptShadows.dialogue_add_question("#111", "Densok1015_02");
    }

    public static void Densok1015_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6436");
        ScriptShadows.dialogue_add_question("#111", "Densok1015_03");
    }

    public static void Densok1015_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6437");
        ScriptShadows.dialogue_add_question("#111", "Densok1015_04");
    }

    public static void Densok1015_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6438");
        ScriptShadows.dialogue_add_question("#111", "Densok1015_05");
    }

    /// <summary>
    /// Besides hiding the topic, this step marks ch3densoktraitor and moves side_chant_3_103 to 6
    /// when ch3_conclavekrek is 2, or to 5 for any other value.
    /// </summary>
    public static void Densok1015_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6439");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        Script.quest.setQuestHelperState("hermit_densok", 2);
        Script.quest.setQuestHelperState("ch3densoktraitor", 2);
        if (Script.quest.getQuestHelperState("ch3_conclavekrek") == 2)
        {
            Script.quest.setQuestState("side_chant_3_103", 6);
        }
        else
        {
            Script.quest.setQuestState("side_chant_3_103", 5);
        }
    }

    public static void SerpentCrown1016_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6440");
        ScriptShadows.dialogue_add_question("#111", "SerpentCrown1016_02");
    }

    public static void SerpentCrown1016_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6441");
        ScriptShadows.dialogue_add_question("#111", "SerpentCrown1016_03");
    }

    public static void SerpentCrown1016_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6442");
        ScriptShadows.dialogue_add_question("#111", "SerpentCrown1016_04");
    }

    public static void SerpentCrown1016_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6443");
        ScriptShadows.dialogue_add_question("#111", "SerpentCrown1016_05");
    }

    public static void SerpentCrown1016_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6444");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        // crowndoom at 2 opens the CrownDoom gate in MainChoice. hermit_serpentcrown at 2 hides
        // this topic even while special_serpentcrown is still held.
        Script.quest.setQuestHelperState("crowndoom", 2);
        Script.quest.setQuestHelperState("hermit_serpentcrown", 2);
    }

    public static void CrownDoom1017_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6445");
        ScriptShadows.dialogue_add_question("#111", "CrownDoom1017_02");
    }

    public static void CrownDoom1017_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6446");
        ScriptShadows.dialogue_add_question("#111", "CrownDoom1017_03");
    }

    public static void CrownDoom1017_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6447");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        Script.quest.setQuestHelperState("hermit_crowndoom", 2);
    }

    public static void DensokLeave1018_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#6448");
        ScriptShadows.dialogue_add_question("#111", "DensokLeave1018_02");
    }

    public static void DensokLeave1018_02()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6449");
        ScriptShadows.dialogue_add_question("#111", "DensokLeave1018_03");
    }

    /// <summary>
    /// DensokLeave branches on side_moon_3_104: at exactly 11, two more hermit lines follow before
    /// the menu; any other value returns straight to MainChoiceStart.
    /// </summary>
    public static void DensokLeave1018_03()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6450");
        if (Script.quest.getQuestState("side_moon_3_104") == 11)
        {
            ScriptShadows.dialogue_add_question("#111", "DensokLeave1018_04");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
        }
        // The flag is set on both branches, so the topic is spent either way.
        Script.quest.setQuestHelperState("hermit_densokleave", 2);
    }

    public static void DensokLeave1018_04()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6451");
        ScriptShadows.dialogue_add_question("#111", "DensokLeave1018_05");
    }

    public static void DensokLeave1018_05()
    {
        ScriptShadows.follow_actor("ch3_hc_hermit");
        ScriptShadows.dialogue_init("#100056", "#6452");
        ScriptShadows.dialogue_add_question("#111", "MainChoiceStart");
    }

    /// <summary>
    /// Shared exit reached from Go1014_02; it ends the dialogue without changing any state.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
