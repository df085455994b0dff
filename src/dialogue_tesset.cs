/// <summary>
/// Runs the conversation with merch_tesset, following the Rabbath merchant's pattern. Start shows
/// the tariff exchange while it is pending, and otherwise a menu of topics, Shop, Junk and End,
/// where each choice names the next static method. Topic chains end by setting their helper to 2
/// and returning to Start, which rebuilds the menu without that topic. The tariff chain pays 20
/// gold and moves tariff_side1_108 to a value that depends on which other merchants are still
/// pending. Unlike Rabbath, the greeting is picked at random and Shop leaves quest state alone.
/// </summary>
public class dialogue_tesset
{
    public dialogue_tesset()
    {
    }

    public static void Start()
    {
        ScriptShadows.follow_actor("merch_tesset");

        // This uses the same gate as Rabbath: ch1tesset must be 1 and the tariff quest past 1.
        // TessetTariff03 sets ch1tesset to 2, and after that Start shows the menu.
        if(Script.quest.getQuestHelperState("ch1tesset") == 1 && Script.quest.getQuestState("tariff_side1_108") > 1)
        {
            ScriptShadows.follow_player();

            if(ScriptShadows.is_player("Kalig") == true)
                ScriptShadows.dialogue_init("#100027", "#6736");

            if(ScriptShadows.is_player("eria") == true)
                ScriptShadows.dialogue_init("#100001", "#6737");

            if(ScriptShadows.is_player("archer") == true)
                ScriptShadows.dialogue_init("#100022", "#6738");

            ScriptShadows.dialogue_add_question("#111", "TessetTariff02");
        }
        else
        {
            ScriptShadows.follow_actor("merch_tesset");

            // The greeting is drawn again on every call, including each return from a finished
            // topic, so the line can change between visits.
            int rng = ScriptShadows.random(1, 3);

            if(rng == 1)
                ScriptShadows.dialogue_init("#100066", "#6744");
            if(rng == 2)
                ScriptShadows.dialogue_init("#100066", "#6745");
            if(rng == 3)
                ScriptShadows.dialogue_init("#100066", "#6746");

            // These are the same topic gates as dialogue_rabbath.Start, but on this merchant's own
            // helpers. Bodies needs quest state 4 and FaySura needs state 5, so the two never
            // appear together.
            if(Script.quest.getQuestHelperState("ch1_tesset_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
                ScriptShadows.dialogue_add_question("#4121", "TesBodies01");

            if(Script.quest.getQuestHelperState("ch1_tesset_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
                ScriptShadows.dialogue_add_question("#4122", "TesTholeSura01");
            
            if(Script.quest.getQuestHelperState("ch1_tesset_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 5)
                ScriptShadows.dialogue_add_question("#4123", "TesFaySura01");

            if(Script.quest.getQuestHelperState("ch1_tesset_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
                ScriptShadows.dialogue_add_question("#4124", "TesKench01");

            ScriptShadows.dialogue_add_question("#3916", "Shop");

            // The junk choice shows the current sell value at the tesset shop appended to its
            // label.
            if(Game.player && Game.player.HasJunkItems() == true)
                Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("tesset") + ")", false);

            ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    public static void TessetTariff02()
    {
        ScriptShadows.follow_actor("merch_tesset");

        ScriptShadows.dialogue_init("#100066", "#6739");
        ScriptShadows.dialogue_add_question("#111", "TessetTariff03");
    }

    public static void TessetTariff03()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6740");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6741");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6742");

        ScriptShadows.dialogue_add_question("#111", "End");

        // These changes take effect when this line is shown, before the player picks End.
        Script.quest.setQuestHelperState("ch1tesset", 2);
        ScriptShadows.add_gold(20);

        // Both ch1wanion and ch1rabbath at 1 gives 3, only ch1wanion at 1 gives 6, only ch1rabbath
        // at 1 gives 7, and neither gives 9. For example, Rabbath already paid (ch1rabbath at 2)
        // with ch1wanion still 1 leads to 6. Rabbath's step sets the same 6 when Tesset is paid
        // first.
        if(Script.quest.getQuestHelperState("ch1wanion") == 1)
        {
            if(Script.quest.getQuestHelperState("ch1rabbath") == 1)
                Script.quest.setQuestState("tariff_side1_108", 3);
            else
                Script.quest.setQuestState("tariff_side1_108", 6);
        }
        else
        {
            if(Script.quest.getQuestHelperState("ch1rabbath") == 1)
                Script.quest.setQuestState("tariff_side1_108", 7);
            else
                Script.quest.setQuestState("tariff_side1_108", 9);
        }
    }

    public static void TesBodies01()
    {
        // This uses the same player lines as RabBodies01, but the chain that follows has four
        // steps instead of three.
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6773");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6774");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6775");

        ScriptShadows.dialogue_add_question("#111", "TesBodies02");
    }

    public static void TesBodies02()
    {
        ScriptShadows.follow_actor("merch_tesset");
        ScriptShadows.dialogue_init("#100066", "#6793");
        ScriptShadows.dialogue_add_question("#111", "TesBodies03");
    }

    public static void TesBodies03()
    {
        ScriptShadows.follow_actor("merch_tesset");
        
        // Kalig gets his own merchant reply, and every other player gets the second line.
        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100066", "#6794");
        else
            ScriptShadows.dialogue_init("#100066", "#6795");

        ScriptShadows.dialogue_add_question("#111", "TesBodies04");
    }

    public static void TesBodies04()
    {
        ScriptShadows.follow_actor("merch_tesset");
        ScriptShadows.dialogue_init("#100066", "#6796");
        ScriptShadows.dialogue_add_question("#111", "Start");

        // Unlike RabBodies03, this does not set ch1tholesura, so finishing the bodies topic here
        // does not unlock any TholeSura topic.
        Script.quest.setQuestHelperState("ch1_tesset_bodies", 2);
    }

    public static void TesTholeSura01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#4197");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#4198");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#4199");

        ScriptShadows.dialogue_add_question("#111", "TesTholeSura02");
    }

    /// <summary>
    /// The TholeSura, FaySura and Kench topics are two steps here: the merchant answers once and
    /// the chain returns to Start.
    /// </summary>
    public static void TesTholeSura02()
    {
        ScriptShadows.follow_actor("merch_tesset");
        ScriptShadows.dialogue_init("#100066", "#6797");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch1_tesset_tholesura", 2);
    }

    public static void TesFaySura01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#6780");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#6781");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#6782");

        ScriptShadows.dialogue_add_question("#111", "TesFaySura02");
    }

    public static void TesFaySura02()
    {
        ScriptShadows.follow_actor("merch_tesset");
        ScriptShadows.dialogue_init("#100066", "#6798");
        ScriptShadows.dialogue_add_question("#111", "Start");

        // Only this helper changes. Unlike RabFaySura03, ishkai_side1_109 is not advanced here.
        Script.quest.setQuestHelperState("ch1_tesset_faysura", 2);
    }

    public static void TesKench01()
    {
        ScriptShadows.follow_player();

        if(ScriptShadows.is_player("Kalig") == true)
            ScriptShadows.dialogue_init("#100027", "#4239");

        if(ScriptShadows.is_player("eria") == true)
            ScriptShadows.dialogue_init("#100001", "#4240");

        if(ScriptShadows.is_player("archer") == true)
            ScriptShadows.dialogue_init("#100022", "#4241");

        ScriptShadows.dialogue_add_question("#111", "TesKench02");
    }

    public static void TesKench02()
    {
        ScriptShadows.follow_actor("merch_tesset");
        ScriptShadows.dialogue_init("#100066", "#6799");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch1_tesset_kench", 2);
    }

    public static void Shop()
    {
        // This closes the dialogue before the tesset shop opens, with no quest change, unlike
        // Rabbath's Shop.
        Script.dialogue.endDialogue(true);
        ScriptShadows.start_shop("tesset", "merch_tesset");
    }

    public static void Junk()
    {
        Script.shop.sellJunkItems("tesset");
        Script.dialogue.endDialogue(true);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // tesset_close02 is found by class and method name after a wait of 1, so both strings must
        // match the declarations.
        ScriptShadows.wait(1, "dialogue_tesset", "tesset_close02");
    }

    public static void tesset_close02()
    {
        int rng = 0;

        // Each of the values 1, 2 and 3 picks one parting popup over merch_tesset.
        rng = ScriptShadows.random(1, 3);

        if(rng == 1)
            ScriptShadows.add_actor_popup("merch_tesset", "#6747", 2);

        if(rng == 2)
            ScriptShadows.add_actor_popup("merch_tesset", "#6748", 2);

        if(rng == 3)
            ScriptShadows.add_actor_popup("merch_tesset", "#6749", 2);
    }
}
