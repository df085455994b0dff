/// <summary>
/// Runs the conversation with the merchant actor merch_rabbath. Start builds either the tariff
/// exchange or a menu of topics, Shop, Junk and End. Each choice names the next static method to
/// run, so control passes from method to method by string. Quest and helper states read through
/// Script.quest decide which branches and topics appear, and the last step of each chain writes
/// those states back so that a topic is offered only once. Method names are passed as strings to
/// dialogue_add_question and wait, so the compiler does not catch a renamed target.
/// </summary>
public class dialogue_rabbath
{
    public dialogue_rabbath()
    {
    }

    public static void Start()
    {
        ScriptShadows.follow_actor("merch_rabbath");

        // The tariff exchange is offered only while ch1rabbath is 1 and the tariff quest is past
        // state 1. RabbathTariff03 sets ch1rabbath to 2, so after one completed exchange every
        // later call falls through to the merchant menu.
        if(Script.quest.getQuestHelperState("ch1rabbath") == 1 && Script.quest.getQuestState("tariff_side1_108") > 1)
        {
            ScriptShadows.follow_player();

            // The three player checks are independent ifs, and the matching one supplies the
            // opening line. The single answer leads to RabbathTariff02 whichever player is active.
            if(ScriptShadows.is_player("Kalig") == true)
                ScriptShadows.dialogue_init("#100027", "#6721");

            if(ScriptShadows.is_player("eria") == true)
                ScriptShadows.dialogue_init("#100001", "#6722");

            if(ScriptShadows.is_player("archer") == true)
                ScriptShadows.dialogue_init("#100022", "#6723");

            ScriptShadows.dialogue_add_question("#111", "RabbathTariff02");
        }
        else
        {
            ScriptShadows.follow_actor("merch_rabbath");

            // The merchant greeting comes first. After it, topic questions are added in this
            // order, then Shop, the optional Junk entry and End.
            ScriptShadows.dialogue_init("#100065", "#6732");

            // Each topic needs its helper at 1 plus a progress condition, and its closing step
            // sets the helper to 2, which drops the question. Bodies needs quest state 4 and
            // FaySura needs state 5, so those two are never offered together.
            if(Script.quest.getQuestHelperState("ch1_rabbath_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
                ScriptShadows.dialogue_add_question("#4121", "RabBodies01");

            // This topic opens once ch1tholesura reaches 2, which RabBodies03 sets. Finishing the
            // bodies topic therefore unlocks it here and in the matching check in
            // dialogue_tesset.Start.
            if(Script.quest.getQuestHelperState("ch1_rabbath_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
                ScriptShadows.dialogue_add_question("#4122", "RabTholeSura01");
            
            if(Script.quest.getQuestHelperState("ch1_rabbath_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 5)
                ScriptShadows.dialogue_add_question("#4123", "RabFaySura01");

            if(Script.quest.getQuestHelperState("ch1_rabbath_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
                ScriptShadows.dialogue_add_question("#4124", "RabKench01");
            
            ScriptShadows.dialogue_add_question("#3916", "Shop");

            // Game.player must evaluate true before HasJunkItems is called. The label appends
            // localized text 2129 and the current sell value at the rabbath shop; for junk worth
            // 35 it reads " (text: 35)".
            if(Game.player && Game.player.HasJunkItems() == true)
                Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("rabbath") + ")", false);

            ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    /// <summary>
    /// This is the merchant's reply in the tariff exchange, and its only choice continues to
    /// RabbathTariff03.
    /// </summary>
    public static void RabbathTariff02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6724");
        ScriptShadows.dialogue_add_question("#111", "RabbathTariff03");
    }

    public static void RabbathTariff03()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6725");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6726");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6727");

        ScriptShadows.dialogue_add_question("#111", "End");

        // These rewards and state changes run as soon as this step is shown, before the player
        // picks End.
        Script.quest.setQuestHelperState("ch1rabbath", 2);
        ScriptShadows.add_gold(20);

        // tariff_side1_108 is set from which of the other two helpers are still 1. Both ch1wanion
        // and ch1tesset at 1 gives 4, only ch1wanion at 1 gives 6, only ch1tesset at 1 gives 8,
        // and neither gives 9. For example, ch1wanion at 2 and ch1tesset at 1 leads to 8.
        // dialogue_tesset.TessetTariff03 uses 3, 6, 7 and 9 for the same cases.
        if(Script.quest.getQuestHelperState("ch1wanion") == 1)
        {
            if(Script.quest.getQuestHelperState("ch1tesset") == 1)
                Script.quest.setQuestState("tariff_side1_108", 4);
            else
                Script.quest.setQuestState("tariff_side1_108", 6);
        }
        else
        {
            if(Script.quest.getQuestHelperState("ch1tesset") == 1)
                Script.quest.setQuestState("tariff_side1_108", 8);
            else
                Script.quest.setQuestState("tariff_side1_108", 9);
        }
    }

    /// <summary>
    /// This builds the same topic, Shop, Junk and End menu as Start's else branch, with a different
    /// merchant line. A topic added to one list must be added to the other to appear in both.
    /// </summary>
    public static void IntroRabbath02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6729");

        if(Script.quest.getQuestHelperState("ch1_rabbath_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
            ScriptShadows.dialogue_add_question("#4121", "RabBodies01");

        if(Script.quest.getQuestHelperState("ch1_rabbath_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
            ScriptShadows.dialogue_add_question("#4122", "RabTholeSura01");
        
        if(Script.quest.getQuestHelperState("ch1_rabbath_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 5)
            ScriptShadows.dialogue_add_question("#4123", "RabFaySura01");

        if(Script.quest.getQuestHelperState("ch1_rabbath_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
            ScriptShadows.dialogue_add_question("#4124", "RabKench01");
            
        ScriptShadows.dialogue_add_question("#3916", "Shop");

        if(Game.player && Game.player.HasJunkItems() == true)
            Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("rabbath") + ")", false);

        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    /// <summary>
    /// Opening the shop moves ch1apothecary from 1 to 2, and any other value is left as it is. The
    /// dialogue is closed before the shop starts.
    /// </summary>
    public static void Shop()
    {
        if(Script.quest.getQuestHelperState("ch1apothecary") == 1)
            Script.quest.setQuestHelperState("ch1apothecary", 2);

        Script.dialogue.endDialogue(true);
        ScriptShadows.start_shop("rabbath", "merch_rabbath");
    }

    /// <summary>
    /// This sells the junk priced in the Junk label at the rabbath shop and closes the dialogue
    /// without returning to the menu.
    /// </summary>
    public static void Junk()
    {
        Script.shop.sellJunkItems("rabbath");
        Script.dialogue.endDialogue(true);
    }

    //###Ishkai Side1 109###

    public static void RabBodies01()
    {
        // This is the player's line that opens the bodies topic; RabBodies02 and RabBodies03 give
        // the merchant's answer.
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6773");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6774");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6775");

        ScriptShadows.dialogue_add_question("#111", "RabBodies02");
    }

    public static void RabBodies02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6785");
        ScriptShadows.dialogue_add_question("#111", "RabBodies03");
    }

    public static void RabBodies03()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6786");
        // Returning to Start rebuilds the menu from the helpers set below. The bodies question is
        // gone and the TholeSura question can now appear.
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch1_rabbath_bodies", 2);
        // Setting ch1tholesura to 2 also satisfies the TholeSura checks in Start and in
        // dialogue_tesset.Start.
        Script.quest.setQuestHelperState("ch1tholesura", 2);
    }

    public static void RabTholeSura01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#4197");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#4198");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#4199");

        ScriptShadows.dialogue_add_question("#111", "RabTholeSura02");
    }

    public static void RabTholeSura02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6787");
        ScriptShadows.dialogue_add_question("#111", "RabTholeSura03");
    }

    public static void RabTholeSura03()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6788");
        ScriptShadows.dialogue_add_question("#111", "Start");

        // This marks only this merchant's TholeSura topic as done; the other merchant's topic
        // keeps its own helper.
        Script.quest.setQuestHelperState("ch1_rabbath_tholesura", 2);
    }

    public static void RabFaySura01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6780");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6781");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6782");

        ScriptShadows.dialogue_add_question("#111", "RabFaySura02");
    }

    public static void RabFaySura02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6789");
        ScriptShadows.dialogue_add_question("#111", "RabFaySura03");
    }

    public static void RabFaySura03()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6790");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch1_rabbath_faysura", 2);
        // ch1rabbathsura records this merchant's part. The quest moves to state 6 only when
        // ch1akramsura is also 2, and at 6 the FaySura question, which needs state 5, stops
        // appearing for both merchants.
        Script.quest.setQuestHelperState("ch1rabbathsura", 2);

        if(Script.quest.getQuestHelperState("ch1akramsura") == 2)
            Script.quest.setQuestState("ishkai_side1_109", 6);
    }

    public static void RabKench01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#4239");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#4240");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#4241");

        ScriptShadows.dialogue_add_question("#111", "RabKench02");
    }

    public static void RabKench02()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6791");
        ScriptShadows.dialogue_add_question("#111", "RabKench03");
    }

    public static void RabKench03()
    {
        ScriptShadows.follow_actor("merch_rabbath");
        ScriptShadows.dialogue_init("#100065", "#6792");
        ScriptShadows.dialogue_add_question("#111", "Start");

        // This ends the kench topic for this merchant only and leaves the ch1kench gate unchanged.
        Script.quest.setQuestHelperState("ch1_rabbath_kench", 2);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // wait takes a delay, a class name and a method name, so rabbath_close02 runs after a
        // delay of 1, once the dialogue has already closed.
        ScriptShadows.wait(1, "dialogue_rabbath", "rabbath_close02");
    }

    public static void rabbath_close02()
    {
        int rng = 0;

        // Each of the values 1, 2 and 3 picks one parting popup over merch_rabbath, and any other
        // value shows none.
        rng = ScriptShadows.random(1, 3);

        if(rng == 1)
            ScriptShadows.add_actor_popup("merch_rabbath", "#6733", 2);

        if(rng == 2)
            ScriptShadows.add_actor_popup("merch_rabbath", "#6734", 2);

        if(rng == 3)
            ScriptShadows.add_actor_popup("merch_rabbath", "#6735", 2);
    }
}
