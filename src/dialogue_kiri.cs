/// <summary>
/// Runs the conversation with the actor ch2_un_kiri as a graph of static node methods. Most nodes
/// call follow_actor or follow_player, open a line with dialogue_init and offer the next steps with
/// dialogue_add_question, whose second argument is the name of another method in this class. Start
/// picks the entry node from the current player and the quest helper states. The nodes below write
/// those same states, so the next Start call takes a different branch. Every freeing outcome runs
/// the FreeingKiri cutscene, a timed chain of wait calls, and the outro then loads another level;
/// refusals instead arm a separate chain of timed begging popups.
/// </summary>
public class dialogue_kiri
{
    /// <summary>
    /// Entry node. Branches are tested in a fixed order and the first match wins: the Carissa
    /// outro, a resumed outro after freeing, the archer path, the intro, the money offer, the first
    /// return, and finally the second return.
    /// </summary>
    public static void Start()
    {
        // This branch needs all three conditions: player carissa, jasker_meta not learned, and a
        // currentchapter helper state other than 6. It bypasses every other Kiri state, including
        // the ch2kiribeg reset further down.
        if (ScriptShadows.is_player("carissa") && !ScriptShadows.is_learned_player("jasker_meta") && Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            ScriptShadows.follow_actor("ch2_un_kiri");
            ScriptShadows.dialogue_init("#100055", "#14600");
            ScriptShadows.dialogue_add_question("#14601", "OutroCarissaA01");
            ScriptShadows.dialogue_add_question("#14602", "OutroCarissaB01");
        }
        else if (Script.quest.getQuestHelperState("ch2_kiri_maishet") == 3)
        {
            // ch2_kiri_maishet reaches 3 only in FreeingKiri03. Reopening the conversation after
            // the cutscene therefore resumes the outro with the same line and next node that
            // KiriOutro01 uses.
            ScriptShadows.follow_actor("ch2_un_kiri");
            ScriptShadows.dialogue_init("#100055", "#6608");
            ScriptShadows.dialogue_add_question("#111", "KiriOutro02");
        }
        else
        {
            // KiriBegs01 sets this state to 2 to arm the begging popups. Dropping it to 1 when the
            // conversation is reopened makes every pending KiriBegs step fail its check and stops
            // the chain.
            if (Script.quest.getQuestHelperState("ch2kiribeg") == 2)
            {
                Script.quest.setQuestHelperState("ch2kiribeg", 1);
            }

            // The archer check comes before the intro and money checks. When that player is
            // enabled, the Jasker path runs whatever ch2kiriintro or ch2kirimoney hold.
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.follow_player();
                ScriptShadows.dialogue_init("#100022", "#6577");
                ScriptShadows.dialogue_add_question("#111", "JaskerIntro02");
            }
            else if (Script.quest.getQuestHelperState("ch2kiriintro") == 1)
            {
                ScriptShadows.follow_actor("ch2_un_kiri");
                ScriptShadows.dialogue_init("#100055", "#6503");
                ScriptShadows.dialogue_add_question("#6500", "KiriIntroA01");
                ScriptShadows.dialogue_add_question("#6501", "KiriIntroB01");
                ScriptShadows.dialogue_add_question("#6502", "KiriIntroC01");
                // The state is set after the choices are queued. Once it is 2, later Start calls
                // skip the intro and reach the money or return branches.
                Script.quest.setQuestHelperState("ch2kiriintro", 2);
            }
            else if (Script.quest.getQuestHelperState("ch2kirimoney") == 2)
            {
                // ch2kirimoney becomes 2 only in KiriBegs05, after the whole popup chain has
                // played. Kalig and eria get one extra line through KiriMoney02, while Zaar jumps
                // straight to Penezi01. Nothing in this class resets ch2kirimoney, so this branch
                // keeps winning over the return branches.
                ScriptShadows.follow_player();

                if (ScriptShadows.is_player("Kalig"))
                {
                    ScriptShadows.dialogue_init("#100027", "#6543");
                    ScriptShadows.dialogue_add_question("#111", "KiriMoney02");
                }
                if (ScriptShadows.is_player("eria"))
                {
                    ScriptShadows.dialogue_init("#100001", "#6544");
                    ScriptShadows.dialogue_add_question("#111", "KiriMoney02");
                }
                if (ScriptShadows.is_player("Zaar"))
                {
                    ScriptShadows.dialogue_init("#100049", "#6545");
                    ScriptShadows.dialogue_add_question("#111", "Penezi01");
                }
            }
            else if (Script.quest.getQuestHelperState("ch2kiritalkcounter") == 1)
            {
                // The counter moves from 1 to 2 before the lines are shown, so the next visit
                // falls into the final else. Any counter value other than 1 also lands there.
                Script.quest.setQuestHelperState("ch2kiritalkcounter", 2);
                ScriptShadows.follow_player();

                if (ScriptShadows.is_player("Kalig"))
                {
                    ScriptShadows.dialogue_init("#100027", "#6568");
                }
                if (ScriptShadows.is_player("eria"))
                {
                    ScriptShadows.dialogue_init("#100001", "#6569");
                }
                if (ScriptShadows.is_player("Zaar"))
                {
                    ScriptShadows.dialogue_init("#100049", "#6570");
                }

                // The choice is added after the per-player checks, so all three players share the
                // FirstReturn02 continuation.
                ScriptShadows.dialogue_add_question("#111", "FirstReturn02");
            }
            else
            {
                // Fallback for every remaining state. It writes no state, so it repeats on each
                // later visit and always leads to SecondReturn02.
                ScriptShadows.follow_player();

                if (ScriptShadows.is_player("Kalig"))
                {
                    ScriptShadows.dialogue_init("#100027", "#6572");
                }
                if (ScriptShadows.is_player("eria"))
                {
                    ScriptShadows.dialogue_init("#100001", "#6573");
                }
                if (ScriptShadows.is_player("Zaar"))
                {
                    ScriptShadows.dialogue_init("#100049", "#6574");
                }

                ScriptShadows.dialogue_add_question("#111", "SecondReturn02");
            }
        }
    }

    /// <summary>
    /// Intro choices A and B (KiriIntroB01) differ only in the per-player lines. Both continue to
    /// KiriIntroMain01.
    /// </summary>
    public static void KiriIntroA01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6504");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6505");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6506");
        }

        ScriptShadows.dialogue_add_question("#111", "KiriIntroMain01");
    }

    public static void KiriIntroB01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6513");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6514");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6515");
        }

        ScriptShadows.dialogue_add_question("#111", "KiriIntroMain01");
    }

    /// <summary>
    /// Shared continuation of intro choices A and B. It is followed by the four-way choice in
    /// KiriIntroMain02.
    /// </summary>
    public static void KiriIntroMain01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6507");
        ScriptShadows.dialogue_add_question("#111", "KiriIntroMain02");
    }

    /// <summary>
    /// Hub of the first visit, offering Name01, Rich01, DontCare01 and Farewell01.
    /// </summary>
    public static void KiriIntroMain02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6508");
        ScriptShadows.dialogue_add_question("#6509", "Name01");
        ScriptShadows.dialogue_add_question("#6510", "Rich01");
        ScriptShadows.dialogue_add_question("#6511", "DontCare01");
        ScriptShadows.dialogue_add_question("#6512", "Farewell01");
        // main2_12 is set to 4 as soon as this list is shown, whichever choice is picked. Farewell
        // and begging paths later lower it to 3, and KiriOutro03 raises it to 5.
        Script.quest.setQuestState("main2_12", 4);
    }

    /// <summary>
    /// Choice C. Kalig and eria get an extra line in KiriIntroC02, which sets main2_12 to 3. Zaar
    /// skips that node, so the same quest update is made here before KiriBegs01.
    /// </summary>
    public static void KiriIntroC01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6516");
            ScriptShadows.dialogue_add_question("#111", "KiriIntroC02");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6517");
            ScriptShadows.dialogue_add_question("#111", "KiriIntroC02");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6518");
            ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
            Script.quest.setQuestState("main2_12", 3);
        }
    }

    /// <summary>
    /// Only Kalig and eria are routed here from KiriIntroC01, which is why there is no Zaar case.
    /// </summary>
    public static void KiriIntroC02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6519");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6520");
        }

        Script.quest.setQuestState("main2_12", 3);
        ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
    }

    /// <summary>
    /// Terminal node of every refusal path. It closes the conversation and sets ch2kiribeg to 2.
    /// KiriBegs02 to KiriBegs05 each test for that value, and Start resets it to 1.
    /// </summary>
    public static void KiriBegs01()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestHelperState("ch2kiribeg", 2);
    }

    /// <summary>
    /// First step of a timed popup chain. Each step shows a Kiri popup and schedules the next step
    /// by class and method name. A step runs its body only while ch2kiribeg is still 2 and the
    /// player is inside ch2_un_kiritalkbox, so leaving the box or reopening the conversation ends
    /// the chain. Uninterrupted, popups #6522, #6523, #6524 and #6525 appear at 0, 5, 10 and 15
    /// seconds.
    /// </summary>
    public static void KiriBegs02()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6522", 3f);
            // The wait target is found through the strings dialogue_kiri and KiriBegs03. Renaming
            // the class or the method requires changing these strings too.
            ScriptShadows.wait(5f, "dialogue_kiri", "KiriBegs03");
        }
    }

    public static void KiriBegs03()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6523", 2f);
            ScriptShadows.wait(5f, "dialogue_kiri", "KiriBegs04");
        }
    }

    public static void KiriBegs04()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6524", 2f);
            ScriptShadows.wait(5f, "dialogue_kiri", "KiriBegs05");
        }
    }

    /// <summary>
    /// Last step; it schedules nothing further.
    /// </summary>
    public static void KiriBegs05()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6525", 3f);
            // Setting ch2kirimoney to 2 makes the next Start call open the money branch, unless
            // the Carissa, maishet, archer or intro branch matches first.
            Script.quest.setQuestHelperState("ch2kirimoney", 2);
        }
    }

    /// <summary>
    /// Name01 and Rich01 are both choices from KiriIntroMain02. Both lead to Money01 after one
    /// per-player reply.
    /// </summary>
    public static void Name01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6526");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6527");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6528");
        }

        ScriptShadows.dialogue_add_question("#111", "Money01");
    }

    public static void Rich01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6529");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6530");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6531");
        }

        ScriptShadows.dialogue_add_question("#111", "Money01");
    }

    /// <summary>
    /// Reached from Name01, Rich01, FirstReturn02 and SecondReturn03.
    /// </summary>
    public static void Money01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6532");
        ScriptShadows.dialogue_add_question("#111", "Money02");
    }

    /// <summary>
    /// Offers Price01, which goes through the Penezi nodes to Deal01, plus Free01 or Farewell01.
    /// Penezi03 repeats the last two choices with Deal01 in place of Price01.
    /// </summary>
    public static void Money02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6533");
        ScriptShadows.dialogue_add_question("#6534", "Price01");
        ScriptShadows.dialogue_add_question("#6535", "Free01");
        ScriptShadows.dialogue_add_question("#6512", "Farewell01");
    }

    /// <summary>
    /// Refusal node, reached from KiriIntroMain02, Money02 and Penezi03. Kalig and Zaar go straight
    /// to KiriBegs01 and set main2_12 to 3 here. eria gets one more line in Farewell02, which makes
    /// that update instead.
    /// </summary>
    public static void Farewell01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6536");
            ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
            Script.quest.setQuestState("main2_12", 3);
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6537");
            ScriptShadows.dialogue_add_question("#111", "Farewell02");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6538");
            ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
            Script.quest.setQuestState("main2_12", 3);
        }
    }

    public static void Farewell02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6539");
        }

        // main2_12 is set to 3 whatever the check above returns, then the conversation closes
        // through KiriBegs01.
        Script.quest.setQuestState("main2_12", 3);
        ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
    }

    /// <summary>
    /// Per-player reply to the price question, followed by Kiri's three lines in Penezi01 to
    /// Penezi03.
    /// </summary>
    public static void Price01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6540");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6541");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6542");
        }

        ScriptShadows.dialogue_add_question("#111", "Penezi01");
    }

    public static void KiriMoney01()
    {
    }

    /// <summary>
    /// Reached only from Start's money branch for Kalig and eria, so there is no Zaar case. It
    /// joins Penezi01.
    /// </summary>
    public static void KiriMoney02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6546");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6547");
        }

        ScriptShadows.dialogue_add_question("#111", "Penezi01");
    }

    /// <summary>
    /// Entered from Price01, KiriMoney02 and Zaar's money branch in Start.
    /// </summary>
    public static void Penezi01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6548");
        ScriptShadows.dialogue_add_question("#111", "Penezi02");
    }

    public static void Penezi02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6549");
        ScriptShadows.dialogue_add_question("#111", "Penezi03");
    }

    /// <summary>
    /// Final offer. It shares the #6535 and #6512 choice keys and targets with Money02.
    /// </summary>
    public static void Penezi03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6550");
        ScriptShadows.dialogue_add_question("#6551", "Deal01");
        ScriptShadows.dialogue_add_question("#6535", "Free01");
        ScriptShadows.dialogue_add_question("#6512", "Farewell01");
    }

    /// <summary>
    /// Paid outcome. ch2kirisave_character records which player made the deal: 2 for Kalig, 3 for
    /// eria, 5 for Zaar. The archer path uses 4. The shared steps below set ch2_kiri_maishet to 2
    /// (raised to 3 in FreeingKiri03) and mark ch2kirigreed.
    /// </summary>
    public static void Deal01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6552");
            Script.quest.setQuestHelperState("ch2kirisave_character", 2);
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6553");
            Script.quest.setQuestHelperState("ch2kirisave_character", 3);
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6554");
            Script.quest.setQuestHelperState("ch2kirisave_character", 5);
        }

        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        Script.quest.setQuestHelperState("ch2kirigreed", 2);
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        // Each outcome raises exactly one karma counter. Greed is raised here and in Accept02,
        // charity in Free02, Free03 and Family03, and mercy in DontCare02 and Away01.
        Script.karma.increaseGreed();
    }

    /// <summary>
    /// Release-for-free path. The per-player split of who settles the outcome happens in Free02.
    /// </summary>
    public static void Free01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6555");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6556");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6557");
        }

        ScriptShadows.dialogue_add_question("#111", "Free02");
    }

    /// <summary>
    /// eria and Zaar settle the charity outcome here, with save_character 3 and 5. Kalig takes one
    /// more line in Free03, which writes the same flags with save_character 2.
    /// </summary>
    public static void Free02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6558");
            ScriptShadows.dialogue_add_question("#111", "Free03");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6559");
            ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
            Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
            Script.quest.setQuestHelperState("ch2kirisave_character", 3);
            Script.quest.setQuestHelperState("ch2kiricharity", 2);
            Script.karma.increaseCharity();
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6560");
            ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
            Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
            Script.quest.setQuestHelperState("ch2kirisave_character", 5);
            Script.quest.setQuestHelperState("ch2kiricharity", 2);
            Script.karma.increaseCharity();
        }
    }

    /// <summary>
    /// Only Kalig is routed here, which is why save_character 2 is written outside the player
    /// check. The maishet, charity and karma updates match the eria and Zaar cases of Free02.
    /// </summary>
    public static void Free03()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6561");
        }

        Script.quest.setQuestHelperState("ch2kirisave_character", 2);
        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kiricharity", 2);
        Script.karma.increaseCharity();
    }

    /// <summary>
    /// Chosen from KiriIntroMain02. DontCare02 then frees Kiri with the mercy outcome, using the
    /// same per-player save_character values as Deal01.
    /// </summary>
    public static void DontCare01()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6562");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6563");
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6564");
        }

        ScriptShadows.dialogue_add_question("#111", "DontCare02");
    }

    public static void DontCare02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#6565");
            Script.quest.setQuestHelperState("ch2kirisave_character", 2);
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6566");
            Script.quest.setQuestHelperState("ch2kirisave_character", 3);
        }
        if (ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.dialogue_init("#100049", "#6567");
            Script.quest.setQuestHelperState("ch2kirisave_character", 5);
        }

        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        // The maishet value 2 and the outcome flag are written by every freeing outcome before
        // FreeingKiri01 runs.
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kirimercy", 2);
        Script.karma.increaseMercy();
    }

    /// <summary>
    /// Return visits skip the intro and rejoin the Money01 choice.
    /// </summary>
    public static void FirstReturn02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6571");
        ScriptShadows.dialogue_add_question("#111", "Money01");
    }

    /// <summary>
    /// Second and later returns add one more Kiri line than FirstReturn02 before reaching Money01.
    /// </summary>
    public static void SecondReturn02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6575");
        ScriptShadows.dialogue_add_question("#111", "SecondReturn03");
    }

    public static void SecondReturn03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6576");
        ScriptShadows.dialogue_add_question("#111", "Money01");
    }

    /// <summary>
    /// Start of the archer path. main1_5C is finished with 5 and 3000 experience is granted each
    /// time this node runs.
    /// </summary>
    public static void JaskerIntro02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6578");
        ScriptShadows.dialogue_add_question("#111", "JaskerIntro03");
        Script.quest.setQuestFinished("main1_5C", 5);
        ScriptShadows.add_exp(System.Convert.ToUInt64(3000));
    }

    public static void JaskerIntro03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6579");
        ScriptShadows.dialogue_add_question("#111", "JaskerIntro04");
    }

    /// <summary>
    /// Three openings. Gratitude01 and Temper01 each run four nodes and then offer Away01 or
    /// Paid01. Paid01 runs through Paid07 to Accept01 or Family01. All three endings set
    /// ch2kirisave_character to 4 and differ only in karma.
    /// </summary>
    public static void JaskerIntro04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6580");
        ScriptShadows.dialogue_add_question("#6581", "Gratitude01");
        ScriptShadows.dialogue_add_question("#6582", "Temper01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    public static void Gratitude01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6584");
        ScriptShadows.dialogue_add_question("#111", "Gratitude02");
    }

    public static void Gratitude02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6585");
        ScriptShadows.dialogue_add_question("#111", "Gratitude03");
    }

    public static void Gratitude03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6586");
        ScriptShadows.dialogue_add_question("#111", "Gratitude04");
    }

    /// <summary>
    /// Same two choices as Temper04, so both openings converge on Away01 or Paid01.
    /// </summary>
    public static void Gratitude04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6587");
        ScriptShadows.dialogue_add_question("#6588", "Away01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    public static void Temper01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6589");
        ScriptShadows.dialogue_add_question("#111", "Temper02");
    }

    public static void Temper02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6590");
        ScriptShadows.dialogue_add_question("#111", "Temper03");
    }

    public static void Temper03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6591");
        ScriptShadows.dialogue_add_question("#111", "Temper04");
    }

    public static void Temper04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6592");
        ScriptShadows.dialogue_add_question("#6588", "Away01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    /// <summary>
    /// Seven nodes, three player lines then four Kiri lines, ending at the Accept01 or Family01
    /// choice in Paid07.
    /// </summary>
    public static void Paid01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6593");
        ScriptShadows.dialogue_add_question("#111", "Paid02");
    }

    public static void Paid02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6594");
        ScriptShadows.dialogue_add_question("#111", "Paid03");
    }

    public static void Paid03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6595");
        ScriptShadows.dialogue_add_question("#111", "Paid04");
    }

    public static void Paid04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6596");
        ScriptShadows.dialogue_add_question("#111", "Paid05");
    }

    public static void Paid05()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6597");
        ScriptShadows.dialogue_add_question("#111", "Paid06");
    }

    public static void Paid06()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6598");
        ScriptShadows.dialogue_add_question("#111", "Paid07");
    }

    public static void Paid07()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6599");
        ScriptShadows.dialogue_add_question("#6600", "Accept01");
        ScriptShadows.dialogue_add_question("#6601", "Family01");
    }

    /// <summary>
    /// Mercy ending of the archer path. It follows the flag pattern of DontCare02 with
    /// save_character 4.
    /// </summary>
    public static void Away01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6602");
        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kirisave_character", 4);
        Script.quest.setQuestHelperState("ch2kirimercy", 2);
        Script.karma.increaseMercy();
    }

    public static void Accept01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6603");
        ScriptShadows.dialogue_add_question("#111", "Accept02");
    }

    /// <summary>
    /// Greed ending of the archer path, mirroring Deal01 with save_character 4.
    /// </summary>
    public static void Accept02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6604");
        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kirisave_character", 4);
        Script.quest.setQuestHelperState("ch2kirigreed", 2);
        Script.karma.increaseGreed();
    }

    public static void Family01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6605");
        ScriptShadows.dialogue_add_question("#111", "Family02");
    }

    public static void Family02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6606");
        ScriptShadows.dialogue_add_question("#111", "Family03");
    }

    /// <summary>
    /// Charity ending of the archer path, reached after three player lines from Family01.
    /// </summary>
    public static void Family03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6607");
        ScriptShadows.dialogue_add_question("#111", "FreeingKiri01");
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kirisave_character", 4);
        Script.quest.setQuestHelperState("ch2kiricharity", 2);
        Script.karma.increaseCharity();
    }

    /// <summary>
    /// Cutscene shared by every outcome. It hides the dialogue and turns off controls and cutscene
    /// skipping; these stay off until KiriOutro01 restores them, so any new exit from this chain
    /// must re-enable them. Steps are 1.5 s to FreeingKiri02, 1.5 s to FreeingKiri03 and 1 s to
    /// KiriOutro01, about 4 seconds in total.
    /// </summary>
    public static void FreeingKiri01()
    {
        // ch2kiricaptured moves to 2 at the start of the chain, before any teleport.
        Script.quest.setQuestHelperState("ch2kiricaptured", 2);
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(1.5f, "dialogue_kiri", "FreeingKiri02");
    }

    /// <summary>
    /// Moves the player and Kiri to fixed boxes and turns them toward each other. This happens
    /// between the fade_in of FreeingKiri01 and the fade_out of FreeingKiri03.
    /// </summary>
    public static void FreeingKiri02()
    {
        ScriptShadows.teleport_player("ch2_un_freekiri_playerbox");
        ScriptShadows.teleport_to("ch2_un_kiri", "ch2_un_freekiri_kiribox");
        ScriptShadows.player_look_at("ch2_un_kiri");
        ScriptShadows.look_at_player("ch2_un_kiri");
        ScriptShadows.wait(1.5f, "dialogue_kiri", "FreeingKiri03");
    }

    public static void FreeingKiri03()
    {
        ScriptShadows.fade_out(0f, 1f);
        // This value is what lets Start resume at the outro if the conversation is reopened from
        // here on.
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 3);
        ScriptShadows.wait(1f, "dialogue_kiri", "KiriOutro01");
    }

    /// <summary>
    /// Restores each restriction set in FreeingKiri01 before showing the first outro line.
    /// </summary>
    public static void KiriOutro01()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6608");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro02");
    }

    public static void KiriOutro02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6609");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro03");
    }

    public static void KiriOutro03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6610");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro04");
        // main2_12 reaches 5 here.
        Script.quest.setQuestState("main2_12", 5);
        // main4_5 moves to 3 only when it is exactly 2; any other value is left unchanged.
        if (Script.quest.getQuestState("main4_5") == 2)
        {
            Script.quest.setQuestState("main4_5", 3);
        }
    }

    public static void KiriOutro04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6611");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro05");
    }

    public static void KiriOutro05()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6612");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro06");
    }

    public static void KiriOutro06()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6613");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro07");
    }

    public static void KiriOutro07()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6614");

        // When the archer is enabled, seven extra nodes play before KiriOutro08. Both routes meet
        // there.
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "KiriOutro08");
        }
    }

    public static void KiriOutroJasker01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6617");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker02");
    }

    public static void KiriOutroJasker02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6618");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker03");
    }

    public static void KiriOutroJasker03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6619");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker04");
    }

    public static void KiriOutroJasker04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6620");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker05");
    }

    public static void KiriOutroJasker05()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6621");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker06");
    }

    public static void KiriOutroJasker06()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6622");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker07");
    }

    public static void KiriOutroJasker07()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6623");
        ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker08");
    }

    public static void KiriOutroJasker08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6624");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro08");
    }

    /// <summary>
    /// Shared end of every non-Carissa outro.
    /// </summary>
    public static void KiriOutro08()
    {
        Script.dialogue.endDialogue(true);

        Script.quest.setQuestHelperState("ch2kiriteleport", 2);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 2);
        // The teleport helper flags are written before load_level switches to
        // ch2_broken_spear_pass with ch2_bsp_playerkirihelper as its target argument.
        ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_playerkirihelper", true);
    }

    /// <summary>
    /// Carissa branches A and B each alternate three lines between the player and Kiri. Both end in
    /// TeleportCarissa.
    /// </summary>
    public static void OutroCarissaA01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14603");
        ScriptShadows.dialogue_add_question("#111", "OutroCarissaA02");
    }

    public static void OutroCarissaA02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#14604");
        ScriptShadows.dialogue_add_question("#111", "OutroCarissaA03");
    }

    public static void OutroCarissaA03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14605");
        ScriptShadows.dialogue_add_question("#111", "TeleportCarissa");
    }

    public static void OutroCarissaB01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14606");
        ScriptShadows.dialogue_add_question("#111", "OutroCarissaB02");
    }

    public static void OutroCarissaB02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#14607");
        ScriptShadows.dialogue_add_question("#111", "OutroCarissaB03");
    }

    public static void OutroCarissaB03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14608");
        ScriptShadows.dialogue_add_question("#111", "TeleportCarissa");
    }

    /// <summary>
    /// Carissa's counterpart of KiriOutro08. It sets main4_5 to 4 directly, sets the shared
    /// ch2_kiri_teleporthet flag plus its own Carissa flag, and loads ch4_house_of_eagle instead.
    /// </summary>
    public static void TeleportCarissa()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main4_5", 4);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 2);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet_carissa", 2);
        ScriptShadows.load_level("ch4_house_of_eagle", "ch4_he_bspteleport_flag", true);
    }

    /// <summary>
    /// Closes the conversation without changing any quest state.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
