/*
 * Runs a branching conversation between the player, zaar_npc and ch1_h_krenze_real as a chain of
 * static node methods. Each node points the camera at a speaker, turns actors, shows one line
 * through ScriptShadows.dialogue_init and registers the next node or nodes by method name with
 * dialogue_add_question. Most nodes offer the single option "#111" and simply move on, while
 * Choice01, Choice02 and Choice03 offer several options and use is_player checks on "Kalig" and
 * "eria" to swap lines, options or whole branches. Choice01's routes rejoin at Choice02 and
 * Choice02's at Main11. Choice03 then ends either in Gladiator, which moves the cast into the
 * arena and starts dialogue_zaar_startbattle, or in Outlands, which moves the player to the south
 * gate and starts dialogue_krenze_southgate_selling, each as three steps chained by
 * ScriptShadows.wait.
 */
using UnityEngine;

/// <summary>
/// Holds no state: every node is static, and the flow lives only in the method names passed as
/// strings to dialogue_add_question and wait. Renaming a method, or the class itself, means
/// updating every string that names it, and the compiler will not catch a mismatch.
/// </summary>
public class dialogue_zaar_inter_eviakalig
{
    public dialogue_zaar_inter_eviakalig() { }

    /// <summary>
    /// Opens on ch1_h_krenze_real's first line. Like every node in the file, it sets the camera
    /// target first, then the line, then the continuation. When adding nodes, keep the first
    /// dialogue_init argument matched to the camera target as the rest of the file does: "#100042"
    /// with ch1_h_krenze_real, "#100049" with zaar_npc, and "#100027" or "#100001" with
    /// follow_player under the Kalig or eria check.
    /// </summary>
    public static void Start()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4340");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    /// <summary>
    /// Turns zaar_npc toward ch1_h_krenze_real before framing it. Throughout the file, look_at is
    /// used where zaar_npc should face ch1_h_krenze_real and look_at_player where it should face
    /// the player. Nodes that don't call either leave zaar_npc's facing as the previous node set
    /// it.
    /// </summary>
    public static void Main01()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4341");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    /// <summary>
    /// Main02 to Main06 keep alternating between ch1_h_krenze_real and zaar_npc, each node fixing
    /// its own camera target instead of relying on the previous node's.
    /// </summary>
    public static void Main02()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4342");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4343");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    /// <summary>
    /// The two is_player checks are separate ifs, not else-if. Kalig gets #4344 and eria gets
    /// #4345, but both continue to Main05, so a change to the continuation has to be made in both
    /// blocks.
    /// </summary>
    public static void Main04()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100042", "#4344");
            ScriptShadows.dialogue_add_question("#111", "Main05");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100042", "#4345");
            ScriptShadows.dialogue_add_question("#111", "Main05");
        } // end if
    }

    public static void Main05()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4346");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    /// <summary>
    /// Last linear node before the first choice. Its only continuation is Choice01.
    /// </summary>
    public static void Main06()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4347");
        ScriptShadows.dialogue_add_question("#111", "Choice01");
    }

    /// <summary>
    /// Kalig and eria each see three options. The first has player-specific text, #4349 or #4350,
    /// but targets Choice01_Kalig in both cases. Choice01_Defence and Choice01_Dumb are added
    /// without any player check.
    /// </summary>
    public static void Choice01()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4348");
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_add_question("#4349", "Choice01_Kalig");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_add_question("#4350", "Choice01_Kalig");
        } // end if
        ScriptShadows.dialogue_add_question("#4351", "Choice01_Defence");
        ScriptShadows.dialogue_add_question("#4352", "Choice01_Dumb");
    }

    /// <summary>
    /// Reached from both players' first option despite its name. follow_player frames the player,
    /// and the line is picked again by is_player: #4353 for Kalig, #4354 for eria. It shares its
    /// continuation, Main07, with Choice01_Defence.
    /// </summary>
    public static void Choice01_Kalig()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4353");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4354");
        } // end if
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    /// <summary>
    /// Same shape as Choice01_Kalig, with its own line per player (#4355 or #4356). It rejoins the
    /// same path at Main07.
    /// </summary>
    public static void Choice01_Defence()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4355");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4356");
        } // end if
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    public static void Choice01_Dumb()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4361");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4362");
        } // end if
        // The Dumb branch has five nodes and then goes straight to Choice02, skipping Main07 to
        // Main10; Choice01_Dumb05 closes on #4366 and Main10 closes on #4360.
        ScriptShadows.dialogue_add_question("#111", "Choice01_Dumb02");
    }

    /// <summary>
    /// Choice01_Dumb02 to Choice01_Dumb05 have no player checks and only alternate zaar_npc and
    /// ch1_h_krenze_real, ending at Choice02.
    /// </summary>
    public static void Choice01_Dumb02()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4363");
        ScriptShadows.dialogue_add_question("#111", "Choice01_Dumb03");
    }

    public static void Choice01_Dumb03()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4364");
        ScriptShadows.dialogue_add_question("#111", "Choice01_Dumb04");
    }

    public static void Choice01_Dumb04()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4365");
        ScriptShadows.dialogue_add_question("#111", "Choice01_Dumb05");
    }

    public static void Choice01_Dumb05()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4366");
        ScriptShadows.dialogue_add_question("#111", "Choice02");
    }

    /// <summary>
    /// Main07 to Main10 are the shared path after Choice01_Kalig and Choice01_Defence. No node here
    /// depends on which player is active.
    /// </summary>
    public static void Main07()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4357");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }

    public static void Main08()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4358");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }

    public static void Main09()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4359");
        ScriptShadows.dialogue_add_question("#111", "Main10");
    }

    public static void Main10()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        // Both routes lead into Choice02, each with its own closing line.
        ScriptShadows.dialogue_init("#100042", "#4360");
        ScriptShadows.dialogue_add_question("#111", "Choice02");
    }

    /// <summary>
    /// Kalig and eria each see two options here. The first has per-player text, #4368 or #4369, and
    /// always targets Choice02_KaligEvia. Choice02_Slayer is added for any player.
    /// </summary>
    public static void Choice02()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4367");
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_add_question("#4368", "Choice02_KaligEvia");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_add_question("#4369", "Choice02_KaligEvia");
        } // end if
        ScriptShadows.dialogue_add_question("#4370", "Choice02_Slayer");
    }

    /// <summary>
    /// The player's line is chosen per player, then three zaar_npc nodes in a row (KaligEvia02 to
    /// KaligEvia04) lead to Main11.
    /// </summary>
    public static void Choice02_KaligEvia()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4371");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4372");
        } // end if
        ScriptShadows.dialogue_add_question("#111", "Choice02_KaligEvia02");
    }

    /// <summary>
    /// Consecutive zaar_npc nodes each repeat follow_actor, so each node still sets its camera
    /// correctly if the chain is reordered or entered from elsewhere.
    /// </summary>
    public static void Choice02_KaligEvia02()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4373");
        ScriptShadows.dialogue_add_question("#111", "Choice02_KaligEvia03");
    }

    public static void Choice02_KaligEvia03()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4374");
        ScriptShadows.dialogue_add_question("#111", "Choice02_KaligEvia04");
    }

    public static void Choice02_KaligEvia04()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4375");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }

    /// <summary>
    /// After the player's line, Choice02_Slayer02 to Choice02_Slayer05 move between zaar_npc and
    /// ch1_h_krenze_real, and Choice02_Slayer06 then splits by player.
    /// </summary>
    public static void Choice02_Slayer()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4376");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4377");
        } // end if
        ScriptShadows.dialogue_add_question("#111", "Choice02_Slayer02");
    }

    public static void Choice02_Slayer02()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4378");
        ScriptShadows.dialogue_add_question("#111", "Choice02_Slayer03");
    }

    public static void Choice02_Slayer03()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4379");
        ScriptShadows.dialogue_add_question("#111", "Choice02_Slayer04");
    }

    public static void Choice02_Slayer04()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4380");
        ScriptShadows.dialogue_add_question("#111", "Choice02_Slayer05");
    }

    public static void Choice02_Slayer05()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4381");
        ScriptShadows.dialogue_add_question("#111", "Choice02_Slayer06");
    }

    /// <summary>
    /// Splits both the line and the route. Kalig gets #4382 and two extra nodes,
    /// Choice02_SlayerKalig01 and Choice02_SlayerKalig02, before Main11. eria gets #4385 and goes
    /// to Main11 directly, so Kalig's Slayer route is two nodes longer.
    /// </summary>
    public static void Choice02_Slayer06()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100049", "#4382");
            ScriptShadows.dialogue_add_question("#111", "Choice02_SlayerKalig01");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100049", "#4385");
            ScriptShadows.dialogue_add_question("#111", "Main11");
        } // end if
    }

    /// <summary>
    /// Only Kalig's branch of Choice02_Slayer06 leads here, so "#100027" is passed without an
    /// is_player check.
    /// </summary>
    public static void Choice02_SlayerKalig01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4383");
        ScriptShadows.dialogue_add_question("#111", "Choice02_SlayerKalig02");
    }

    public static void Choice02_SlayerKalig02()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4384");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }

    /// <summary>
    /// Meeting point of the three routes out of Choice02: Choice02_KaligEvia04,
    /// Choice02_SlayerKalig02 and eria's branch of Choice02_Slayer06.
    /// </summary>
    public static void Main11()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4386");
        ScriptShadows.dialogue_add_question("#111", "Choice03");
    }

    /// <summary>
    /// Each player sees three options. Kalig gets KaligPass and KaligDog, eria gets EviaNeck and
    /// EviaDemand, and both get Choice03_Catacombs. The player-specific options all end at
    /// Gladiator, while Catacombs ends at Outlands, so this choice decides which exit runs.
    /// </summary>
    public static void Choice03()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4387");
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_add_question("#4388", "Choice03_KaligPass");
            ScriptShadows.dialogue_add_question("#4389", "Choice03_KaligDog");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_add_question("#4390", "Choice03_EviaNeck");
            ScriptShadows.dialogue_add_question("#4391", "Choice03_EviaDemand");
        } // end if
        ScriptShadows.dialogue_add_question("#4392", "Choice03_Catacombs");
    }

    /// <summary>
    /// KaligPass and KaligDog differ only in their line, #4393 or #4394, and both rejoin at
    /// Choice03_KaligEnd01.
    /// </summary>
    public static void Choice03_KaligPass()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4393");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd01");
    }

    public static void Choice03_KaligDog()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4394");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd01");
    }

    /// <summary>
    /// Choice03_KaligEnd01 to Choice03_KaligEnd13 form one linear run with no checks. Player-framed
    /// nodes pass "#100027" directly because only Kalig's options reach this run.
    /// </summary>
    public static void Choice03_KaligEnd01()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4395");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd02");
    }

    public static void Choice03_KaligEnd02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4396");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd03");
    }

    public static void Choice03_KaligEnd03()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4397");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd04");
    }

    public static void Choice03_KaligEnd04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4398");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd05");
    }

    public static void Choice03_KaligEnd05()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4399");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd06");
    }

    /// <summary>
    /// A second consecutive zaar_npc node. Like the others, it repeats follow_actor rather than
    /// relying on the camera left by Choice03_KaligEnd05.
    /// </summary>
    public static void Choice03_KaligEnd06()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4400");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd07");
    }

    public static void Choice03_KaligEnd07()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4401");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd08");
    }

    public static void Choice03_KaligEnd08()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4402");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd09");
    }

    public static void Choice03_KaligEnd09()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4403");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd10");
    }

    public static void Choice03_KaligEnd10()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4404");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd11");
    }

    public static void Choice03_KaligEnd11()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4405");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd12");
    }

    public static void Choice03_KaligEnd12()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4406");
        ScriptShadows.dialogue_add_question("#111", "Choice03_KaligEnd13");
    }

    /// <summary>
    /// Last node of the Kalig route. Its only continuation leaves the conversation through
    /// Gladiator.
    /// </summary>
    public static void Choice03_KaligEnd13()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4407");
        ScriptShadows.dialogue_add_question("#111", "Gladiator");
    }

    /// <summary>
    /// Reachable only through eria's options, so "#100001" is passed unchecked. EviaNeck runs four
    /// nodes and EviaDemand five before both join at Choice03_EviaEnd01.
    /// </summary>
    public static void Choice03_EviaNeck()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4408");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaNeck02");
    }

    public static void Choice03_EviaNeck02()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4409");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaNeck03");
    }

    public static void Choice03_EviaNeck03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4410");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaNeck04");
    }

    public static void Choice03_EviaNeck04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4411");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd01");
    }

    /// <summary>
    /// Alternates eria and zaar_npc for five nodes. Choice03_EviaDemand05 then hands over to the
    /// same shared ending as the Neck option.
    /// </summary>
    public static void Choice03_EviaDemand()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4412");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaDemand02");
    }

    public static void Choice03_EviaDemand02()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4413");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaDemand03");
    }

    public static void Choice03_EviaDemand03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4414");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaDemand04");
    }

    public static void Choice03_EviaDemand04()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4415");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaDemand05");
    }

    public static void Choice03_EviaDemand05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4416");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd01");
    }

    /// <summary>
    /// Choice03_EviaEnd01 to Choice03_EviaEnd16 are shared by both eria options and end at
    /// Gladiator, the same exit as the Kalig route.
    /// </summary>
    public static void Choice03_EviaEnd01()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4417");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd02");
    }

    public static void Choice03_EviaEnd02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4418");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd03");
    }

    public static void Choice03_EviaEnd03()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4419");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd04");
    }

    public static void Choice03_EviaEnd04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4420");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd05");
    }

    public static void Choice03_EviaEnd05()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4421");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd06");
    }

    public static void Choice03_EviaEnd06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4422");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd07");
    }

    /// <summary>
    /// Choice03_EviaEnd06 to Choice03_EviaEnd08 are three player nodes in a row, and each one calls
    /// follow_player again.
    /// </summary>
    public static void Choice03_EviaEnd07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4423");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd08");
    }

    public static void Choice03_EviaEnd08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4424");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd09");
    }

    public static void Choice03_EviaEnd09()
    {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4425");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd10");
    }

    public static void Choice03_EviaEnd10()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4426");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd11");
    }

    public static void Choice03_EviaEnd11()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4427");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd12");
    }

    public static void Choice03_EviaEnd12()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4428");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd13");
    }

    public static void Choice03_EviaEnd13()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4429");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd14");
    }

    public static void Choice03_EviaEnd14()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4430");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd15");
    }

    public static void Choice03_EviaEnd15()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4431");
        ScriptShadows.dialogue_add_question("#111", "Choice03_EviaEnd16");
    }

    /// <summary>
    /// Last node of the eria route. Its continuation is Gladiator.
    /// </summary>
    public static void Choice03_EviaEnd16()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4432");
        ScriptShadows.dialogue_add_question("#111", "Gladiator");
    }

    /// <summary>
    /// Here the per-player split picks both the line and the next node. Kalig goes through
    /// Choice03_CatKalig01 and Choice03_CatKalig02, eria through Choice03_CatEvia01 and
    /// Choice03_CatEvia02, and both rejoin at Choice03_Catacombs02.
    /// </summary>
    public static void Choice03_Catacombs()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4433");
            ScriptShadows.dialogue_add_question("#111", "Choice03_CatKalig01");
        } // end if
        if (ScriptShadows.is_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4436");
            ScriptShadows.dialogue_add_question("#111", "Choice03_CatEvia01");
        } // end if
    }

    public static void Choice03_CatKalig01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4434");
        ScriptShadows.dialogue_add_question("#111", "Choice03_CatKalig02");
    }

    public static void Choice03_CatKalig02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4435");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs02");
    }

    public static void Choice03_CatEvia01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4437");
        ScriptShadows.dialogue_add_question("#111", "Choice03_CatEvia02");
    }

    public static void Choice03_CatEvia02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4438");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs02");
    }

    /// <summary>
    /// From here the Catacombs branch is linear, with no player checks, through
    /// Choice03_Catacombs10 and on to Outlands.
    /// </summary>
    public static void Choice03_Catacombs02()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4439");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs03");
    }

    public static void Choice03_Catacombs03()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4440");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs04");
    }

    public static void Choice03_Catacombs04()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4441");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs05");
    }

    /// <summary>
    /// The only node that calls Script.karma or Script.quest. Nothing after it in this branch
    /// offers another choice, so every run that reaches it ends at Outlands with these changes
    /// applied.
    /// </summary>
    public static void Choice03_Catacombs05()
    {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4442");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs06");
        // These calls come after the continuation is registered, so they take effect when this
        // method runs, not when the player picks "#111". Each visit to the node calls
        // increaseCruelty once and sets "ch2betraythole" to state 2.
        Script.karma.increaseCruelty();
        Script.quest.setQuestHelperState("ch2betraythole", 2);
    }

    public static void Choice03_Catacombs06()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4443");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs07");
    }

    public static void Choice03_Catacombs07()
    {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4444");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs08");
    }

    public static void Choice03_Catacombs08()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4445");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs09");
    }

    public static void Choice03_Catacombs09()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4446");
        ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs10");
    }

    /// <summary>
    /// Final Catacombs node. Its continuation is Outlands.
    /// </summary>
    public static void Choice03_Catacombs10()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4447");
        ScriptShadows.dialogue_add_question("#111", "Outlands");
    }

    /// <summary>
    /// Not a spoken node. It closes the conversation with endDialogue(true), calls fade_in,
    /// disables controls and cutscene skip, and schedules FadeOut. Controls stay disabled until
    /// Dialogue runs two waits later, so FadeOut and Dialogue must stay chained for the player to
    /// regain control.
    /// </summary>
    public static void Gladiator()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        // The class and method are named as strings, and both must exactly match this class and
        // FadeOut for the chain to continue.
        ScriptShadows.wait(2f, "dialogue_zaar_inter_eviakalig", "FadeOut");
    }

    /// <summary>
    /// Runs between Gladiator's fade_in and its own fade_out. The player and nomad_npc01 to
    /// nomad_npc03 move pairwise to the arena markers (npc01 to elite01, and so on).
    /// </summary>
    public static void FadeOut()
    {
        ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
        ScriptShadows.teleport_to("nomad_npc01", "ch1_nc_arenabox_fight_elite01");
        ScriptShadows.teleport_to("nomad_npc02", "ch1_nc_arenabox_fight_elite02");
        ScriptShadows.teleport_to("nomad_npc03", "ch1_nc_arenabox_fight_elite03");
        // The facing calls come after all the teleports, so every actor is already at its arena
        // marker when they are issued. The player and zaar_npc face each other, ch1_h_krenze_real
        // faces zaar_npc, and each nomad faces the player.
        ScriptShadows.player_look_at("zaar_npc");
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.look_at("ch1_h_krenze_real", "zaar_npc");
        ScriptShadows.look_at_player("nomad_npc01");
        ScriptShadows.look_at_player("nomad_npc02");
        ScriptShadows.look_at_player("nomad_npc03");
        // fade_out is issued only after all the moves and facing changes. The next wait then hands
        // over to Dialogue.
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(2f, "dialogue_zaar_inter_eviakalig", "Dialogue");
    }

    /// <summary>
    /// Re-enables the controls and cutscene skip that Gladiator disabled, before starting
    /// dialogue_zaar_startbattle.
    /// </summary>
    public static void Dialogue()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_zaar_startbattle", true);
    }

    /// <summary>
    /// Same three-step pattern as Gladiator, reached only from the Catacombs branch. It ends the
    /// conversation, calls fade_in, locks input and schedules FadeOutGate.
    /// </summary>
    public static void Outlands()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2f, "dialogue_zaar_inter_eviakalig", "FadeOutGate");
    }

    /// <summary>
    /// Only the player is moved, to ch2_box_southgate_player02, and unlike FadeOut there are no
    /// facing calls before fade_out.
    /// </summary>
    public static void FadeOutGate()
    {
        ScriptShadows.teleport_player("ch2_box_southgate_player02");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(2f, "dialogue_zaar_inter_eviakalig", "FadeOutGate02");
    }

    /// <summary>
    /// Restores controls and cutscene skip, which stay disabled from Outlands until this point,
    /// then starts dialogue_krenze_southgate_selling.
    /// </summary>
    public static void FadeOutGate02()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_krenze_southgate_selling", true);
    }
}
