/// <summary>
/// Drives a branching conversation with the actor ch2_un_kiri through static methods, each of which
/// builds one dialogue node and links to the next ones. Start reads quest and helper states to
/// choose an entry node. Each node points the camera with follow_actor or follow_player, calls
/// dialogue_init, and registers choices with dialogue_add_question, whose second argument names the
/// method of this class that runs next; wait schedules timed steps the same way, by class and
/// method name. The chosen paths write the shared quest states, helper states and karma, which
/// later calls to Start read back to pick a different entry. Because every link is a string,
/// renaming a method means updating each string that names it.
/// </summary>
public class dialogue_kiri_demo
{
    /// <summary>
    /// All members are static, so this constructor holds no state and no instance is needed to run
    /// a node.
    /// </summary>
    public dialogue_kiri_demo()
    {

    }

    /// <summary>
    /// Picks the entry node by testing conditions in a fixed order, and the first match wins: a
    /// carissa player first, then main2_12 at 8, then ch2_kiri_maishet at 3, then the general
    /// branch. For example, a carissa player with main2_12 at 8 gets the Leave01 node from the
    /// inner check and never reaches the OutroCarissaA01 entry.
    /// </summary>
    public static void Start()
    {
        if (ScriptShadows.is_player("carissa"))
        {
            // Same node as the non-carissa check for state 8 below; it has to be repeated here
            // because the carissa branch returns before that check is reached.
            if (Script.quest.getQuestState("main2_12") == 8)
            {
                ScriptShadows.follow_actor("ch2_un_kiri");
                ScriptShadows.dialogue_init("#100055", "#6575");
                ScriptShadows.dialogue_add_question("#111", "Leave01");
                return;
            }

            // Any other main2_12 state for carissa leads into the OutroCarissaA chain, which ends
            // in TeleportCarissa.
            ScriptShadows.follow_actor("ch2_un_kiri");
            ScriptShadows.dialogue_init("#100055", "#14600");
            ScriptShadows.dialogue_add_question("#14601", "OutroCarissaA01");
            return;
        }
        else if (Script.quest.getQuestState("main2_12") == 8)
        {
            ScriptShadows.follow_actor("ch2_un_kiri");
            ScriptShadows.dialogue_init("#100055", "#6575");
            ScriptShadows.dialogue_add_question("#111", "Leave01");
            return;
        }
        else if (Script.quest.getQuestHelperState("ch2_kiri_maishet") == 3)
        {
            // FreeingKiri03 sets ch2_kiri_maishet to 3, so once the freeing cutscene has run, a
            // new talk resumes at KiriOutro02 instead of replaying the offer.
            ScriptShadows.follow_actor("ch2_un_kiri");
            ScriptShadows.dialogue_init("#100055", "#6608");
            ScriptShadows.dialogue_add_question("#111", "KiriOutro02");
            return;
        }
        else
        {
            // Dropping ch2kiribeg from 2 back to 1 makes the guards in KiriBegs02 to KiriBegs05
            // fail, so a pending chain of begging popups stops once the player talks to Kiri
            // again. KiriBegs01 raises it to 2 again when a conversation ends there.
            if (Script.quest.getQuestHelperState("ch2kiribeg") == 2)
            {
                Script.quest.setQuestHelperState("ch2kiribeg", 1);
            }
            // The archer check comes before the intro check, so an enabled archer gets the
            // JaskerIntro path even while ch2kiriintro is still 1, and ch2kiriintro is then left
            // unchanged.
            if (ScriptShadows.is_enabled_player("archer"))
            {
                // The archer's lines all pair follow_player with the '#100022' first argument
                // throughout this class.
                ScriptShadows.follow_player();
                ScriptShadows.dialogue_init("#100022", "#6577");
                ScriptShadows.dialogue_add_question("#111", "JaskerIntro02");
            }
            else if (Script.quest.getQuestHelperState("ch2kiriintro") == 1)
            {
                ScriptShadows.follow_actor("ch2_un_kiri");
                ScriptShadows.dialogue_init("#100055", "#6503");
                // Three intro choices: A and B merge again at KiriIntroMain01, while C bypasses
                // Kiri's main menu and heads to the begging step.
                ScriptShadows.dialogue_add_question("#6500", "KiriIntroA01");
                ScriptShadows.dialogue_add_question("#6501", "KiriIntroB01");
                ScriptShadows.dialogue_add_question("#6502", "KiriIntroC01");
                // Raising ch2kiriintro from 1 to 2 makes the intro a one-time node; later visits
                // fall through to the money, counter or return branches.
                Script.quest.setQuestHelperState("ch2kiriintro", 2);
            }
            else if (Script.quest.getQuestHelperState("ch2kirimoney") == 2)
            {
                // Reached once KiriBegs05 has set ch2kirimoney to 2. Each player check holds its
                // own question, so Kalig and eria continue to KiriMoney02 while Zaar goes straight
                // to Kiri's Penezi01 lines.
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
                // The counter moves from 1 to 2 before the node is built, so FirstReturn02 plays
                // once and the next visit with the same other states takes the SecondReturn branch
                // below.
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
                // The question is added after the player checks, so Kalig, eria and Zaar all
                // continue to the same FirstReturn02 node.
                ScriptShadows.dialogue_add_question("#111", "FirstReturn02");
            }
            else
            {
                // Fallback for repeat visits: Kiri's SecondReturn lines lead back to Money01, the
                // same offer that the intro reaches.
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
    /// Intro choice A. The player line depends on which of Kalig, eria or Zaar is active, and all
    /// three continue to KiriIntroMain01.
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

    /// <summary>
    /// Intro choice B shares its continuation with KiriIntroA01; only the player lines differ.
    /// </summary>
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
    /// Kiri's reply common to intro choices A and B, leading to the four-way menu in
    /// KiriIntroMain02.
    /// </summary>
    public static void KiriIntroMain01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6507");
        ScriptShadows.dialogue_add_question("#111", "KiriIntroMain02");
    }

    /// <summary>
    /// Offers Name01, Rich01, DontCare01 and Farewell01, and sets main2_12 to 4 while the menu is
    /// built, so the stage is recorded whichever choice follows.
    /// </summary>
    public static void KiriIntroMain02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6508");
        ScriptShadows.dialogue_add_question("#6509", "Name01");
        ScriptShadows.dialogue_add_question("#6510", "Rich01");
        ScriptShadows.dialogue_add_question("#6511", "DontCare01");
        ScriptShadows.dialogue_add_question("#6512", "Farewell01");
        Script.quest.setQuestState("main2_12", 4);
    }

    /// <summary>
    /// Intro choice C. Kalig and eria get one more line through KiriIntroC02, which sets main2_12
    /// to 3, while Zaar sets it to 3 here and goes straight to KiriBegs01. Both routes end with
    /// main2_12 at 3.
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
    /// Continuation of choice C for Kalig and eria; main2_12 is set to 3 for either of them before
    /// the question that links to KiriBegs01.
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
    /// Ends the conversation, then arms the begging sequence by moving ch2kiribeg from 1 to 2. Any
    /// other value is left as it is, so the KiriBegs02 chain can only pass its guard if the state
    /// was 1 at this point or already 2. Start resets 2 to 1, which lets this step arm the sequence
    /// again after each talk.
    /// </summary>
    public static void KiriBegs01()
    {
        Script.dialogue.endDialogue(true);
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 1)
        {
            Script.quest.setQuestHelperState("ch2kiribeg", 2);
        }
    }
    /// <summary>
    /// First of four timed popups. Each step checks that ch2kiribeg is still 2 and that the player
    /// is inside ch2_un_kiritalkbox, shows a popup over Kiri, then schedules the next step after 5
    /// seconds. If the player leaves the box, or talks to Kiri again so that Start resets the state
    /// to 1, the chain stops at the next step.
    /// </summary>
    public static void KiriBegs02()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            // The popup lasts 3 seconds while the wait is 5, which leaves a 2-second gap before
            // the next line.
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6522", 3f);
            ScriptShadows.wait(5f, "dialogue_kiri_demo", "KiriBegs03");
        }
    }

    /// <summary>
    /// Same guard as KiriBegs02, with a 2-second popup followed by KiriBegs04 after 5 seconds.
    /// </summary>
    public static void KiriBegs03()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6523", 2f);
            ScriptShadows.wait(5f, "dialogue_kiri_demo", "KiriBegs04");
        }
    }

    /// <summary>
    /// Third popup. KiriBegs05 follows 5 seconds later, which is 15 seconds after KiriBegs02 ran if
    /// every guard passes.
    /// </summary>
    public static void KiriBegs04()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6524", 2f);
            ScriptShadows.wait(5f, "dialogue_kiri_demo", "KiriBegs05");
        }
    }

    /// <summary>
    /// Last popup, with no further wait. Setting ch2kirimoney to 2 opens the money branch in Start,
    /// so the next talk goes to the KiriMoney lines rather than the return lines.
    /// </summary>
    public static void KiriBegs05()
    {
        if (Script.quest.getQuestHelperState("ch2kiribeg") == 2 && ScriptShadows.inside_object("ch2_un_kiritalkbox"))
        {
            ScriptShadows.add_actor_popup("ch2_un_kiri", "#6525", 3f);
            Script.quest.setQuestHelperState("ch2kirimoney", 2);
        }
    }

    /// <summary>
    /// Menu choice from KiriIntroMain02. The player line depends on Kalig, eria or Zaar, and every
    /// one of them leads to Kiri's offer at Money01.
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

    /// <summary>
    /// Leads to the same Money01 node as Name01, so these two menu choices merge into one offer.
    /// </summary>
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
    /// Kiri's single line before the offer menu; it is reached from Name01, Rich01, FirstReturn02
    /// and SecondReturn03.
    /// </summary>
    public static void Money01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6532");
        ScriptShadows.dialogue_add_question("#111", "Money02");
    }

    /// <summary>
    /// Offer menu: Price01 opens the price talk, Free01 argues for freeing Kiri without pay, and
    /// Farewell01 leaves. The farewell choice reuses the '#6512' text from KiriIntroMain02.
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
    /// Leaving without a deal. Kalig and Zaar link to KiriBegs01 and set main2_12 to 3 here, while
    /// eria goes through Farewell02, which sets the same state before the same link.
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

    /// <summary>
    /// Tests is_enabled_player for eria rather than is_player. The quest state and the link to
    /// KiriBegs01 are set whatever that test returns.
    /// </summary>
    public static void Farewell02()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#6539");
        }
        Script.quest.setQuestState("main2_12", 3);
        ScriptShadows.dialogue_add_question("#111", "KiriBegs01");
    }

    /// <summary>
    /// Price question; every player continues to Kiri's Penezi lines.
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
    /// Reached from the money branch of Start for Kalig and eria only; Zaar goes to Penezi01
    /// directly from there.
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
    /// Kiri's three-line money speech, Penezi01 to Penezi03, reached from Price01, KiriMoney02 and
    /// Zaar's money branch in Start.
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
    /// Final money menu: Deal01 accepts, while Free01 and Farewell01 have the same texts and
    /// targets as in Money02, so the player can still refuse at this point.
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
    /// Accepting the deal. ch2kirisave_character records who took it, 2 for Kalig, 3 for eria and 5
    /// for Zaar, while the archer outcomes use 4. ch2_kiri_maishet goes to 2 and the greed helper
    /// is set before FreeingKiri01 runs the freeing cutscene.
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
        // The greed increase is applied once each time this node is entered, whichever player made
        // the deal.
        Script.karma.increaseGreed();
    }

    /// <summary>
    /// The player argues for freeing Kiri without pay; all three players continue to Free02, where
    /// the outcome splits.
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
    /// Kalig needs one more line through Free03 before the outcome is recorded. eria and Zaar
    /// record it here: character value 3 or 5, charity helper 2 and a charity karma increase, then
    /// the freeing cutscene follows.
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
    /// Finishes Kalig's free route with ch2kirisave_character at 2 and the same charity outcome
    /// that Free02 records for eria and Zaar.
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
    /// The "don't care" choice from KiriIntroMain02; it continues to DontCare02, where the mercy
    /// outcome is recorded.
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

    /// <summary>
    /// Uses the same character codes as Deal01 (Kalig 2, eria 3, Zaar 5) but records mercy instead
    /// of greed. ch2_kiri_maishet is set to 2 before FreeingKiri01 runs.
    /// </summary>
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
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 2);
        Script.quest.setQuestHelperState("ch2kirimercy", 2);
        Script.karma.increaseMercy();
    }

    /// <summary>
    /// Kiri's line on the first return visit, then back to the Money01 offer.
    /// </summary>
    public static void FirstReturn02()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6571");
        ScriptShadows.dialogue_add_question("#111", "Money01");
    }

    /// <summary>
    /// Second and later returns: two Kiri lines, SecondReturn02 and SecondReturn03, then Money01.
    /// The '#6575' line is also the one shown before Leave01 in Start.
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
    /// Opening for an enabled archer. Entering this node finishes main1_5C with value 5 and grants
    /// 3000 experience; both calls run each time the node is built.
    /// </summary>
    public static void JaskerIntro02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6578");
        ScriptShadows.dialogue_add_question("#111", "JaskerIntro03");
        Script.quest.setQuestFinished("main1_5C", 5);
        ScriptShadows.add_exp(3000);
    }

    /// <summary>
    /// Kiri's line leading to the archer menu in JaskerIntro04.
    /// </summary>
    public static void JaskerIntro03()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6579");
        ScriptShadows.dialogue_add_question("#111", "JaskerIntro04");
    }

    /// <summary>
    /// Menu: Gratitude01 and Temper01 are four-line exchanges that both end in an Away01/Paid01
    /// menu, while Paid01 goes straight to the payment talk.
    /// </summary>
    public static void JaskerIntro04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6580");
        ScriptShadows.dialogue_add_question("#6581", "Gratitude01");
        ScriptShadows.dialogue_add_question("#6582", "Temper01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    /// <summary>
    /// The Gratitude and Temper chains each have two archer lines followed by two Kiri lines, and
    /// their final menus are identical.
    /// </summary>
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
    /// Shares the Away01 and Paid01 choices, with the same texts, with Temper04 and reuses the
    /// '#6583' text from JaskerIntro04.
    /// </summary>
    public static void Gratitude04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6587");
        ScriptShadows.dialogue_add_question("#6588", "Away01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    /// <summary>
    /// Second branch of the archer menu; it converges with the Gratitude chain on the same Away01
    /// and Paid01 choices.
    /// </summary>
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

    /// <summary>
    /// The '#6592' line shown here is also the one KiriOutro07alt shows.
    /// </summary>
    public static void Temper04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6592");
        ScriptShadows.dialogue_add_question("#6588", "Away01");
        ScriptShadows.dialogue_add_question("#6583", "Paid01");
    }

    /// <summary>
    /// Payment talk: three archer lines, Paid01 to Paid03, then four Kiri lines that end in the
    /// Accept01/Family01 menu.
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

    /// <summary>
    /// Final payment choice: Accept01 leads to greed and Family01 to charity, and both set
    /// ch2kirisave_character to 4.
    /// </summary>
    public static void Paid07()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6599");
        ScriptShadows.dialogue_add_question("#6600", "Accept01");
        ScriptShadows.dialogue_add_question("#6601", "Family01");
    }

    /// <summary>
    /// Walking away without payment: records ch2kirisave_character 4, mercy and ch2_kiri_maishet 2
    /// before the freeing cutscene.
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

    /// <summary>
    /// Two archer lines; the outcome is written in Accept02.
    /// </summary>
    public static void Accept01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#6603");
        ScriptShadows.dialogue_add_question("#111", "Accept02");
    }

    /// <summary>
    /// Greed outcome for the archer, matching what Deal01 records for the other players apart from
    /// the character value.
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
    
    /// <summary>
    /// Three archer lines, Family01 to Family03, ending in the charity outcome.
    /// </summary>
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
    /// Charity outcome for the archer, with the same helper states as Free02 and Free03 but
    /// character value 4.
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
    /// First of four timed steps in the freeing cutscene. The dialogue is hidden and controls and
    /// cutscene skip are disabled here, and only KiriOutro01 turns them back on, so a change that
    /// breaks this chain would leave the player without controls. Timing: 1.5 s here, 1.5 s in
    /// FreeingKiri02 and 1 s in FreeingKiri03, so KiriOutro01 runs about 4 s after this call.
    /// </summary>
    public static void FreeingKiri01()
    {
        Script.quest.setQuestHelperState("ch2kiricaptured", 2);
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0, 1);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(1.5f, "dialogue_kiri_demo", "FreeingKiri02");
    }

    /// <summary>
    /// Runs 1.5 s after the fade begins: moves the player and Kiri to their boxes and turns each to
    /// face the other.
    /// </summary>
    public static void FreeingKiri02()
    {
        ScriptShadows.teleport_player("ch2_un_freekiri_playerbox");
        ScriptShadows.teleport_to("ch2_un_kiri", "ch2_un_freekiri_kiribox");
        ScriptShadows.player_look_at("ch2_un_kiri");
        ScriptShadows.look_at_player("ch2_un_kiri");
        ScriptShadows.wait(1.5f, "dialogue_kiri_demo", "FreeingKiri03");
    }

    /// <summary>
    /// Sets ch2_kiri_maishet to 3, which Start reads to send later talks to KiriOutro02, and
    /// resumes the dialogue one second later.
    /// </summary>
    public static void FreeingKiri03()
    {
        ScriptShadows.fade_out(0, 1);
        Script.quest.setQuestHelperState("ch2_kiri_maishet", 3);
        ScriptShadows.wait(1f, "dialogue_kiri_demo", "KiriOutro01");
    }

    /// <summary>
    /// Restores the controls, cutscene skip and dialogue window that FreeingKiri01 disabled or hid,
    /// then links to KiriOutro05. As a result, the KiriOutro02 to KiriOutro04 lines play only when
    /// Start enters at KiriOutro02.
    /// </summary>
    public static void KiriOutro01()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6608");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro05");
    }

    /// <summary>
    /// Entry from Start once ch2_kiri_maishet is 3; it runs three Kiri lines and then joins
    /// KiriOutro05.
    /// </summary>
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
    }

    public static void KiriOutro04()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6611");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro05");
    }

    /// <summary>
    /// Meeting point for both outro entries; it links to KiriOutro07.
    /// </summary>
    public static void KiriOutro05()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6612");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro07");
    }

    public static void KiriOutro06()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6613");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro07");
    }

    /// <summary>
    /// Branches on whether the archer is enabled: an extra exchange through KiriOutroJasker01 to
    /// KiriOutroJasker08, or otherwise a single line in KiriOutro07alt. Both paths end in
    /// KiriOutro08.
    /// </summary>
    public static void KiriOutro07()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6614");
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_add_question("#111", "KiriOutroJasker01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "KiriOutro07alt");
        }
    }

    public static void KiriOutro07alt()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6592");
        ScriptShadows.dialogue_add_question("#111", "KiriOutro08");
    }

    /// <summary>
    /// Archer exchange: one archer line, six Kiri lines from KiriOutroJasker02 to
    /// KiriOutroJasker07, then a closing archer line in KiriOutroJasker08.
    /// </summary>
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
    /// Closes the conversation and records the teleport stage. ch2kiritalkbsprestart stores the
    /// current game time cast to int, so any fraction is dropped; for example, 1234.9 is stored as
    /// 1234. main2_12 becomes 6 and the fep_kiri_beacon object becomes interactable.
    /// </summary>
    public static void KiriOutro08()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestHelperState("ch2kiriteleport", 2);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 2);
        Script.quest.setQuestHelperState("ch2kiritalkbsprestart", (int)GameStats.currentGameTime);
        Script.quest.setQuestState("main2_12", 6);
        Script.obj.makeInteractable("fep_kiri_beacon", true);
    }

    /// <summary>
    /// Carissa's outro: a player line, a Kiri line and another player line, then TeleportCarissa.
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
        // Carissa's path continues to her own closing line, which leads to her teleport and quest
        // stage.
        ScriptShadows.dialogue_add_question("#111", "OutroCarissaA03");
    }

    public static void OutroCarissaA03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14605");
        ScriptShadows.dialogue_add_question("#111", "TeleportCarissa");
    }

    /// <summary>
    /// Same shape as the A chain with different lines, and it also ends in TeleportCarissa.
    /// </summary>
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
    /// Ends Carissa's conversation. main4_5 goes to 3, ch2_kiri_teleporthet is set to 2 as in
    /// KiriOutro08, and a carissa-specific helper is set as well.
    /// </summary>
    public static void TeleportCarissa()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main4_5", 3);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 2);
        Script.quest.setQuestHelperState("ch2_kiri_teleporthet_carissa", 2);
    }

    /// <summary>
    /// Leaving sequence after Leave01: the dialogue ends and controls and skip are disabled before
    /// the fade, and Beacon05 runs 2 s later.
    /// </summary>
    public static void FadeIn()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.fade_in(0, 1);
        ScriptShadows.wait(2, "dialogue_kiri_demo", "Beacon05");
    }

    /// <summary>
    /// Kiri is disabled and the player is moved to ch4_fep_beacon_port. Controls come back here,
    /// and main2_12 is finished with value 11.
    /// </summary>
    public static void Beacon05()
    {
        ScriptShadows.disable_actor("ch2_un_kiri");
        Script.actor.actorTeleport(Game.player, "ch4_fep_beacon_port");
        ScriptShadows.fade_out(0, 1);
        ScriptShadows.enable_controls();
        Script.quest.setQuestFinished("main2_12", 11);
    }

    /// <summary>
    /// Reached from Start when main2_12 is 8, for carissa as well as other players. Its only
    /// question leads to FadeIn, which ends the dialogue itself.
    /// </summary>
    public static void Leave01()
    {
        ScriptShadows.follow_actor("ch2_un_kiri");
        ScriptShadows.dialogue_init("#100055", "#6576");
        ScriptShadows.dialogue_add_question("#111", "FadeIn");
    }

    /// <summary>
    /// Closes the dialogue without changing any quest or helper state.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
