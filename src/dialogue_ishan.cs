/// <summary>
/// Runs a branching conversation with the actor ch5_ishan, built as a graph of static node methods.
/// Each node shows one line through ScriptShadows and then queues the next node or nodes by name as
/// answer choices. Start is the hub: it turns both actors to face each other and plays a one-time
/// intro while its helper flag is 1. Otherwise it greets with one of five random lines and lists
/// every topic whose helper-state and quest-state conditions hold, plus an exit. Most topic chains
/// lead back to Start, and a node in each chain sets its topic flag to 2 so Start stops offering
/// it. Nodes also advance quests and grant experience, gold or an item; node names are passed as
/// strings equal to the method names here, so renaming a method means changing those strings too.
/// </summary>
public class dialogue_ishan
{
    /// <summary>
    /// Actor id used both to follow Ishan before his lines and to make the two actors face each
    /// other in Start.
    /// </summary>
    private const string IshanActor = "ch5_ishan";
    /// <summary>
    /// Text key passed as the speaker argument to dialogue_init with every Ishan line.
    /// </summary>
    private const string IshanName = "#100096";
    /// <summary>
    /// Text key passed as the speaker argument to dialogue_init with every player line.
    /// </summary>
    private const string PlayerName = "#100057";
    /// <summary>
    /// Text key used as the label of the single choice that Then adds for linear steps.
    /// </summary>
    private const string ContinueText = "#111";

    /// <summary>
    /// Follows the Ishan actor first and then opens the line, so the line is shown while Ishan is
    /// followed.
    /// </summary>
    private static void IshanSays(string text)
    {
        ScriptShadows.follow_actor(IshanActor);
        ScriptShadows.dialogue_init(IshanName, text);
    }

    /// <summary>
    /// Same pattern as IshanSays but follows the player and uses the player's speaker key.
    /// </summary>
    private static void PlayerSays(string text)
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(PlayerName, text);
    }

    /// <summary>
    /// Adds one choice with the continue label, so a node that calls only this has exactly one way
    /// forward, to the named node.
    /// </summary>
    private static void Then(string node)
    {
        ScriptShadows.dialogue_add_question(ContinueText, node);
    }

    /// <summary>
    /// Reads a helper flag; in this class topic flags are compared with 1 for available and 2 for
    /// done or unlocked.
    /// </summary>
    private static int HelperState(string id)
    {
        return Script.quest.getQuestHelperState(id);
    }

    /// <summary>
    /// Reads a numbered quest state, which the conditions here test with equality or ranges such as
    /// "&lt; 6" and "&gt; 1".
    /// </summary>
    private static int QuestState(string id)
    {
        return Script.quest.getQuestState(id);
    }

    public static void Start()
    {
        Script.actor.actorLookatPlayer(IshanActor);
        Script.actor.playerLookatActor(IshanActor);
        // The intro runs only while this flag is 1. Setting it to 2 below means later calls skip
        // to the greeting, and the return keeps the topic list out of the intro's first screen.
        if (HelperState("ch5ishanintro") == 1)
        {
            IshanSays("#19000");
            Then("Intro02");
            Script.quest.setQuestHelperState("ch5ishanintro", 2);
            return;
        }

        ScriptShadows.follow_actor(IshanActor);
        // The integer overload of Range excludes its upper bound, so the result is 1 to 5 and
        // every case is reachable without a default.
        switch (UnityEngine.Random.Range(1, 6))
        {
            case 1:
                ScriptShadows.dialogue_init(IshanName, "#19046");
                break;
            case 2:
                ScriptShadows.dialogue_init(IshanName, "#19047");
                break;
            case 3:
                ScriptShadows.dialogue_init(IshanName, "#19048");
                break;
            case 4:
                ScriptShadows.dialogue_init(IshanName, "#19049");
                break;
            case 5:
                ScriptShadows.dialogue_init(IshanName, "#19050");
                break;
        }

        // Each topic needs its own ch5ishandial_ flag at 1, and the chain sets that flag to 2, so
        // a topic appears until heard. The Destroyed topic also needs main5_4X at exactly 9.
        if (HelperState("ch5ishandial_destroyed") == 1 && QuestState("main5_4X") == 9)
            ScriptShadows.dialogue_add_question("#19051", "Destroyed615_01");
        // This line and the next test the same condition, so Moonchalice and Tithe always appear
        // together. Both chains set ch5ishandial_moonchalice to 2, so choosing either removes
        // both.
        if (HelperState("ch5ishandial_moonchalice") == 1 && QuestState("main5_2X") == 6 && QuestState("main5_4X") > 1)
            ScriptShadows.dialogue_add_question("#19052", "Moonchalice616_01");
        if (HelperState("ch5ishandial_moonchalice") == 1 && QuestState("main5_2X") == 6 && QuestState("main5_4X") > 1)
            ScriptShadows.dialogue_add_question("#19053", "Tithe617_01");
        // Crucible needs ch5marketofknowledge at 1. Crucible68_02 and IntroCHB03 set it to 2,
        // which hides Crucible and makes Market (main5_2X below 6) or Broken (main5_2X exactly 6)
        // eligible instead.
        if (HelperState("ch5ishandial_crucible") == 1 && HelperState("ch5marketofknowledge") == 1)
            ScriptShadows.dialogue_add_question("#19054", "Crucible68_01");
        if (HelperState("ch5ishandial_market") == 1 && HelperState("ch5marketofknowledge") == 2 && QuestState("main5_2X") < 6)
            ScriptShadows.dialogue_add_question("#19055", "Market69_01");
        if (HelperState("ch5ishandial_broken") == 1 && HelperState("ch5marketofknowledge") == 2 && QuestState("main5_2X") == 6)
            ScriptShadows.dialogue_add_question("#19056", "Broken610_01");
        if (HelperState("ch5ishandial_mighty") == 1)
            ScriptShadows.dialogue_add_question("#19057", "Mighty62_01");
        if (HelperState("ch5ishandial_blackrock") == 1)
            ScriptShadows.dialogue_add_question("#19058", "BlackRock63_01");
        if (HelperState("ch5ishandial_arkorian") == 1)
            ScriptShadows.dialogue_add_question("#19059", "Arkorian64_01");
        if (HelperState("ch5ishandial_know") == 1)
            ScriptShadows.dialogue_add_question("#19060", "Know65_01");
        // Exalted waits for ch5moonchalice at 2, which Know65_06 sets; Exalted66_04 in turn sets
        // ch5surakai to 2 for the Surakai topic below, giving the order Know, Exalted, Surakai.
        if (HelperState("ch5ishandial_exalted") == 1 && HelperState("ch5moonchalice") == 2)
            ScriptShadows.dialogue_add_question("#19061", "Exalted66_01");
        if (HelperState("ch5ishandial_surakai") == 1 && HelperState("ch5surakai") == 2)
            ScriptShadows.dialogue_add_question("#19062", "Surakai67_01");
        // Tombs is offered only while side5_101 is below 14. Its last node sets ch5wardragon and
        // ch5armorytombs to 2, unlocking the next two topics.
        if (HelperState("ch5ishandial_tombs") == 1 && HelperState("ch5_it5_found") == 2 && QuestState("side5_101") < 14)
            ScriptShadows.dialogue_add_question("#19063", "Tombs611_01");
        if (HelperState("ch5ishandial_wardragon") == 1 && HelperState("ch5wardragon") == 2)
            ScriptShadows.dialogue_add_question("#19064", "Wardragon612_01");
        if (HelperState("ch5ishandial_armory") == 1 && HelperState("ch5armorytombs") == 2)
            ScriptShadows.dialogue_add_question("#19065", "Armory613_01");
        // ch5mockishan reaches 2 only through the IntroCHC branch of the intro, so this topic
        // depends on which intro answer was picked.
        if (HelperState("ch5ishandial_shorten") == 1 && HelperState("ch5mockishan") == 2 && QuestState("main5_2X") == 6)
            ScriptShadows.dialogue_add_question("#19066", "Shorten614_01");
        // The label text depends on whether main5_2X is at most 6; RecruitSura11 uses the same
        // test to pick its lines.
        if (HelperState("ch5ishandial_recruit") == 1)
            ScriptShadows.dialogue_add_question(QuestState("main5_2X") <= 6 ? "#19149" : "#19150", "RecruitSura11_01");
        // ch5PlanIsSet is set to 2 at the end of the RecruitSura11 chain, so Approach follows
        // Recruit.
        if (HelperState("ch5ishandial_approach") == 1 && HelperState("ch5PlanIsSet") == 2)
            ScriptShadows.dialogue_add_question("#19151", "Approach12_01");
        // Offered only while side5_102X is 3 or 4. Approach12_03 sets it to 2, so this waits until
        // that quest has advanced further.
        if (HelperState("ch5ishandial_searching") == 1 && QuestState("side5_102X") > 2 && QuestState("side5_102X") < 5)
            ScriptShadows.dialogue_add_question("#19152", "Searching13_01");
        if (HelperState("ch5ishandial_demontamers") == 1 && HelperState("ch5DangerousAlliance") == 2)
            ScriptShadows.dialogue_add_question("#19153", "Demontamers14_01");
        // Demontamers14_04 finishes side5_102X at 8, which is the state this condition checks.
        if (HelperState("ch5ishandial_champion") == 1 && QuestState("side5_102X") == 8)
            ScriptShadows.dialogue_add_question("#19154", "Champion15_01");
        if (HelperState("ch5ishandial_champion_dead") == 1 && QuestState("side5_104") == 6)
            ScriptShadows.dialogue_add_question("#19155", "ChampionDead16_01");
        if (HelperState("ch5ishandial_aknush_dead") == 1 && QuestState("side5_105") == 6)
            ScriptShadows.dialogue_add_question("#19156", "AknushDead17_01");
        if (HelperState("ch6ishandial_adoption") == 1 && QuestState("main6_4C") == 3)
            ScriptShadows.dialogue_add_question("#19140", "Adoption21_01");
        if (HelperState("ch6ishandial_kiri") == 1 && QuestState("main6_5C") == 3)
            ScriptShadows.dialogue_add_question("#19141", "Kiri22_01");
        // The exit choice is added last and has no condition, so the list always ends with a way
        // out.
        ScriptShadows.dialogue_add_question("#19067", "MustGo61_01");
    }

    public static void Intro02() { PlayerSays("#19001"); Then("Intro03"); }
    public static void Intro03() { IshanSays("#19002"); Then("Intro04"); }

    /// <summary>
    /// The three answers lead into separate branches, and all three reach Main01.
    /// </summary>
    public static void Intro04()
    {
        IshanSays("#19003");
        ScriptShadows.dialogue_add_question("#19004", "IntroCHA01");
        ScriptShadows.dialogue_add_question("#19005", "IntroCHB01");
        ScriptShadows.dialogue_add_question("#19006", "IntroCHC01");
    }

    public static void IntroCHA01() { PlayerSays("#19007"); Then("IntroCHA02"); }
    public static void IntroCHA02() { IshanSays("#19008"); Then("Main01"); }

    public static void IntroCHB01() { PlayerSays("#19009"); Then("IntroCHB02"); }
    public static void IntroCHB02() { PlayerSays("#19010"); Then("IntroCHB03"); }

    /// <summary>
    /// Setting ch5marketofknowledge to 2 here means Crucible is never offered later on this path,
    /// while Market or Broken can be.
    /// </summary>
    public static void IntroCHB03()
    {
        IshanSays("#19011");
        Then("Main01");
        Script.quest.setQuestHelperState("ch5marketofknowledge", 2);
    }

    public static void IntroCHC01() { PlayerSays("#19012"); Then("IntroCHC02"); }
    public static void IntroCHC02() { IshanSays("#19013"); Then("IntroCHC03"); }
    public static void IntroCHC03() { PlayerSays("#19014"); Then("IntroCHC04"); }

    /// <summary>
    /// Setting ch5mockishan to 2 unlocks the Shorten topic and the extra closing line
    /// RecruitSura11_09.
    /// </summary>
    public static void IntroCHC04()
    {
        IshanSays("#19015");
        Then("Main01");
        Script.quest.setQuestHelperState("ch5mockishan", 2);
    }

    public static void Main01() { PlayerSays("#19016"); Then("Main02"); }
    public static void Main02() { IshanSays("#19017"); Then("Main03"); }
    public static void Main03() { IshanSays("#19018"); Then("Main04"); }
    public static void Main04() { IshanSays("#19019"); Then("Main05"); }
    public static void Main05() { IshanSays("#19020"); Then("Main06"); }

    /// <summary>
    /// Moves main5_2X to 2 and opens the two topics that must be heard before the player commits to
    /// a plan.
    /// </summary>
    public static void Main06()
    {
        IshanSays("#19021");
        ScriptShadows.dialogue_add_question("#19022", "Alone57_01");
        ScriptShadows.dialogue_add_question("#19023", "Devised58_01");
        Script.quest.setQuestState("main5_2X", 2);
    }

    public static void Alone57_01() { PlayerSays("#19024"); Then("Alone57_02"); }
    public static void Alone57_02() { IshanSays("#19025"); Then("Alone57_03"); }
    public static void Alone57_03() { PlayerSays("#19026"); Then("Alone57_04"); }
    public static void Alone57_04() { IshanSays("#19027"); Then("Alone57_05"); }

    /// <summary>
    /// Marks Alone as heard and always offers Vanguard. The second choice is Devised if ch5raid is
    /// still 1, otherwise Raid, so both topics can be heard in either order before committing.
    /// </summary>
    public static void Alone57_05()
    {
        IshanSays("#19028");
        Script.quest.setQuestHelperState("ch5lone", 2);
        ScriptShadows.dialogue_add_question("#19029", "Vanguard59_01");
        if (HelperState("ch5raid") == 1)
            ScriptShadows.dialogue_add_question("#19023", "Devised58_01");
        else
            ScriptShadows.dialogue_add_question("#19030", "Raid510_01");
    }

    public static void Devised58_01() { PlayerSays("#19031"); Then("Devised58_02"); }
    public static void Devised58_02() { IshanSays("#19032"); Then("Devised58_03"); }
    public static void Devised58_03() { IshanSays("#19033"); Then("Devised58_04"); }
    public static void Devised58_04() { IshanSays("#19034"); Then("Devised58_05"); }
    public static void Devised58_05() { IshanSays("#19035"); Then("Devised58_06"); }
    public static void Devised58_06() { IshanSays("#19036"); Then("Devised58_07"); }
    public static void Devised58_07() { IshanSays("#19037"); Then("Devised58_08"); }

    /// <summary>
    /// Mirrors Alone57_05: marks Devised as heard, always offers Raid, and offers Alone if ch5lone
    /// is still 1, otherwise Vanguard.
    /// </summary>
    public static void Devised58_08()
    {
        IshanSays("#19038");
        Script.quest.setQuestHelperState("ch5raid", 2);
        ScriptShadows.dialogue_add_question("#19030", "Raid510_01");
        if (HelperState("ch5lone") == 1)
            ScriptShadows.dialogue_add_question("#19022", "Alone57_01");
        else
            ScriptShadows.dialogue_add_question("#19029", "Vanguard59_01");
    }

    public static void Vanguard59_01() { PlayerSays("#19039"); Then("Vanguard59_02"); }
    public static void Vanguard59_02() { PlayerSays("#19040"); Then("Vanguard59_03"); }

    /// <summary>
    /// One of the two plan endings: sets main5_2X to 3 and starts main5_3X at state 2 as the active
    /// quest.
    /// </summary>
    public static void Vanguard59_03()
    {
        IshanSays("#19041");
        Then("Start");
        Script.quest.setQuestState("main5_2X", 3);
        Script.quest.setQuestState("main5_3X", 2);
        Script.quest.setQuestActive("main5_3X", true);
    }

    public static void Raid510_01() { PlayerSays("#19042"); Then("Raid510_02"); }
    public static void Raid510_02() { IshanSays("#19043"); Then("Raid510_03"); }
    public static void Raid510_03() { IshanSays("#19044"); Then("Raid510_04"); }

    /// <summary>
    /// The other plan ending: opens the gate, makes the travel point usable, sets main5_2X to 4 and
    /// starts main5_4X at state 2 as the active quest.
    /// </summary>
    public static void Raid510_04()
    {
        IshanSays("#19045");
        Then("Start");
        Script.quest.setQuestHelperState("ch5bastionicegate", 2);
        Script.obj.makeInteractable("ch5_mb_travelpoint_ic", true);
        Script.playHelperAnimation("ch5_ic_gate", "open");
        Script.quest.setQuestState("main5_2X", 4);
        Script.quest.setQuestState("main5_4X", 2);
        Script.quest.setQuestActive("main5_4X", true);
    }

    /// <summary>
    /// The player's parting line depends on whether main5_2X is at 6; the only choice then leads to
    /// End, which closes the dialogue.
    /// </summary>
    public static void MustGo61_01()
    {
        PlayerSays(QuestState("main5_2X") == 6 ? "#19068" : "#19069");
        Then("End");
    }

    public static void Mighty62_01() { PlayerSays("#19070"); Then("Mighty62_02"); }
    public static void Mighty62_02() { IshanSays("#19071"); Then("Mighty62_03"); }
    public static void Mighty62_03() { IshanSays("#19072"); Then("Mighty62_04"); }

    public static void Mighty62_04()
    {
        PlayerSays("#19073");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_mighty", 2);
    }

    public static void BlackRock63_01() { PlayerSays("#19074"); Then("BlackRock63_02"); }
    public static void BlackRock63_02() { IshanSays("#19075"); Then("BlackRock63_03"); }
    public static void BlackRock63_03() { IshanSays("#19076"); Then("BlackRock63_04"); }
    public static void BlackRock63_04() { IshanSays("#19077"); Then("BlackRock63_05"); }

    public static void BlackRock63_05()
    {
        IshanSays("#19078");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_blackrock", 2);
    }

    public static void Arkorian64_01() { PlayerSays("#19079"); Then("Arkorian64_02"); }
    public static void Arkorian64_02() { IshanSays("#19080"); Then("Arkorian64_03"); }
    public static void Arkorian64_03() { IshanSays("#19081"); Then("Arkorian64_04"); }

    /// <summary>
    /// Ishan's last line depends on main5_2X being 6; either way the topic flag is set to 2.
    /// </summary>
    public static void Arkorian64_04()
    {
        IshanSays(QuestState("main5_2X") == 6 ? "#19082" : "#19083");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_arkorian", 2);
    }

    public static void Know65_01() { PlayerSays("#19084"); Then("Know65_02"); }
    public static void Know65_02() { IshanSays("#19085"); Then("Know65_03"); }
    public static void Know65_03() { IshanSays("#19086"); Then("Know65_04"); }
    public static void Know65_04() { IshanSays("#19087"); Then("Know65_05"); }
    public static void Know65_05() { IshanSays("#19088"); Then("Know65_06"); }

    /// <summary>
    /// Besides closing this topic, sets ch5moonchalice to 2, which unlocks Exalted in Start.
    /// </summary>
    public static void Know65_06()
    {
        IshanSays("#19089");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_know", 2);
        Script.quest.setQuestHelperState("ch5moonchalice", 2);
    }

    public static void Exalted66_01() { PlayerSays("#19090"); Then("Exalted66_02"); }
    public static void Exalted66_02() { IshanSays("#19091"); Then("Exalted66_03"); }
    public static void Exalted66_03() { IshanSays("#19092"); Then("Exalted66_04"); }

    /// <summary>
    /// Sets ch5surakai to 2, which unlocks the Surakai topic in Start.
    /// </summary>
    public static void Exalted66_04()
    {
        IshanSays("#19093");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_exalted", 2);
        Script.quest.setQuestHelperState("ch5surakai", 2);
    }

    public static void Surakai67_01() { PlayerSays("#19094"); Then("Surakai67_02"); }
    public static void Surakai67_02() { IshanSays("#19095"); Then("Surakai67_03"); }
    public static void Surakai67_03() { IshanSays("#19096"); Then("Surakai67_04"); }

    public static void Surakai67_04()
    {
        IshanSays("#19097");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_surakai", 2);
    }

    public static void Crucible68_01() { PlayerSays("#19098"); Then("Crucible68_02"); }

    /// <summary>
    /// Adds Crucible68_03 only while main5_2X is below 6, otherwise returns to Start. Setting
    /// ch5marketofknowledge to 2 swaps Crucible out for Market or Broken in the topic list.
    /// </summary>
    public static void Crucible68_02()
    {
        IshanSays("#19099");
        Then(QuestState("main5_2X") < 6 ? "Crucible68_03" : "Start");
        Script.quest.setQuestHelperState("ch5ishandial_crucible", 2);
        Script.quest.setQuestHelperState("ch5marketofknowledge", 2);
    }

    public static void Crucible68_03() { IshanSays("#19100"); Then("Start"); }

    public static void Market69_01() { PlayerSays("#19101"); Then("Market69_02"); }
    public static void Market69_02() { IshanSays("#19102"); Then("Market69_03"); }

    public static void Market69_03()
    {
        IshanSays("#19103");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_market", 2);
    }

    public static void Broken610_01() { PlayerSays("#19104"); Then("Broken610_02"); }
    public static void Broken610_02() { IshanSays("#19105"); Then("Broken610_03"); }
    public static void Broken610_03() { IshanSays("#19106"); Then("Broken610_04"); }
    public static void Broken610_04() { IshanSays("#19107"); Then("Broken610_05"); }
    public static void Broken610_05() { PlayerSays("#19108"); Then("Broken610_06"); }

    public static void Broken610_06()
    {
        IshanSays("#19109");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_broken", 2);
    }

    public static void Tombs611_01() { PlayerSays("#19110"); Then("Tombs611_02"); }
    public static void Tombs611_02() { IshanSays("#19111"); Then("Tombs611_03"); }
    public static void Tombs611_03() { IshanSays("#19112"); Then("Tombs611_04"); }

    /// <summary>
    /// Closes Tombs and unlocks two follow-ups: ch5armorytombs for Armory and ch5wardragon for
    /// Wardragon.
    /// </summary>
    public static void Tombs611_04()
    {
        IshanSays("#19113");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_tombs", 2);
        Script.quest.setQuestHelperState("ch5armorytombs", 2);
        Script.quest.setQuestHelperState("ch5wardragon", 2);
    }

    public static void Wardragon612_01() { PlayerSays("#19114"); Then("Wardragon612_02"); }
    public static void Wardragon612_02() { IshanSays("#19115"); Then("Wardragon612_03"); }
    public static void Wardragon612_03() { PlayerSays("#19116"); Then("Wardragon612_04"); }
    public static void Wardragon612_04() { IshanSays("#19117"); Then("Wardragon612_05"); }

    public static void Wardragon612_05()
    {
        IshanSays("#19118");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_wardragon", 2);
    }

    public static void Armory613_01() { PlayerSays("#19119"); Then("Armory613_02"); }
    public static void Armory613_02() { IshanSays("#19120"); Then("Armory613_03"); }

    /// <summary>
    /// Besides closing the Armory topic, sets ch5bonekey to 2.
    /// </summary>
    public static void Armory613_03()
    {
        IshanSays("#19121");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_armory", 2);
        Script.quest.setQuestHelperState("ch5bonekey", 2);
    }

    public static void Shorten614_01() { PlayerSays("#19122"); Then("Shorten614_02"); }
    public static void Shorten614_02() { IshanSays("#19123"); Then("Shorten614_03"); }
    public static void Shorten614_03() { PlayerSays("#19124"); Then("Shorten614_04"); }

    public static void Shorten614_04()
    {
        IshanSays("#19125");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_shorten", 2);
    }

    public static void Destroyed615_01() { PlayerSays("#19126"); Then("Destroyed615_02"); }
    public static void Destroyed615_02() { IshanSays("#19127"); Then("Destroyed615_03"); }
    public static void Destroyed615_03() { IshanSays("#19128"); Then("Destroyed615_04"); }

    /// <summary>
    /// Reached only when main5_4X was 9. Finishes main5_2X at 6, sets main5_1 to 3 and grants
    /// 250000 experience.
    /// </summary>
    public static void Destroyed615_04()
    {
        IshanSays("#19129");
        Then("Start");
        Script.quest.setQuestHelperState("ch5ishandial_destroyed", 2);
        Script.quest.setQuestFinished("main5_2X", 6);
        Script.quest.setQuestState("main5_1", 3);
        ScriptShadows.add_exp(250000ul);
    }

    public static void Moonchalice616_01() { PlayerSays("#19130"); Then("Moonchalice616_02"); }

    /// <summary>
    /// Sets the shared moonchalice flag, so Tithe disappears too, and joins the common ending at
    /// End618_01.
    /// </summary>
    public static void Moonchalice616_02()
    {
        IshanSays("#19131");
        Then("End618_01");
        Script.quest.setQuestHelperState("ch5ishandial_moonchalice", 2);
    }

    public static void Tithe617_01() { PlayerSays("#19132"); Then("Tithe617_02"); }

    /// <summary>
    /// The Tithe path also sets the shared flag and adds 3300 gold and a greed karma step before
    /// rejoining the same ending as Moonchalice.
    /// </summary>
    public static void Tithe617_02()
    {
        IshanSays("#19133");
        Then("Tithe617_03");
        Script.quest.setQuestHelperState("ch5ishandial_moonchalice", 2);
        ScriptShadows.add_gold(3300u);
        Script.karma.increaseGreed();
    }

    public static void Tithe617_03() { PlayerSays("#19134"); Then("Tithe617_04"); }
    public static void Tithe617_04() { IshanSays("#19135"); Then("End618_01"); }

    /// <summary>
    /// This chain and the later ones set their topic flag at the first node rather than the last.
    /// The line is chosen by main5_2X, the same test that chose the topic label in Start.
    /// </summary>
    public static void RecruitSura11_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_recruit", 2);
        ScriptShadows.dialogue_init(PlayerName, QuestState("main5_2X") <= 6 ? "#19158" : "#19157");
        Then("RecruitSura11_02");
    }

    public static void RecruitSura11_02()
    {
        IshanSays(QuestState("main5_2X") <= 6 ? "#19160" : "#19159");
        Then("RecruitSura11_03");
    }

    /// <summary>
    /// With main5_2X at most 6, Ishan speaks and the chain goes through RecruitSura11_04. Otherwise
    /// the player speaks and the chain jumps to RecruitSura11_05, so either path has one node at
    /// this point.
    /// </summary>
    public static void RecruitSura11_03()
    {
        ScriptShadows.follow_player();
        if (QuestState("main5_2X") <= 6)
        {
            IshanSays("#19162");
            Then("RecruitSura11_04");
        }
        else
        {
            ScriptShadows.dialogue_init(PlayerName, "#19161");
            Then("RecruitSura11_05");
        }
    }

    public static void RecruitSura11_04() { PlayerSays("#19163"); Then("RecruitSura11_05"); }
    public static void RecruitSura11_05() { IshanSays("#19164"); Then("RecruitSura11_06"); }
    public static void RecruitSura11_06() { PlayerSays("#19165"); Then("RecruitSura11_07"); }
    public static void RecruitSura11_07() { IshanSays("#19166"); Then("RecruitSura11_08"); }

    /// <summary>
    /// Sets ch5PlanIsSet to 2 for the Approach topic. The extra player line RecruitSura11_09
    /// appears only if ch5mockishan is 2.
    /// </summary>
    public static void RecruitSura11_08()
    {
        IshanSays("#19167");
        Script.quest.setQuestHelperState("ch5PlanIsSet", 2);
        Then(HelperState("ch5mockishan") == 2 ? "RecruitSura11_09" : "Start");
    }

    public static void RecruitSura11_09() { PlayerSays("#19168"); Then("Start"); }

    public static void Approach12_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_approach", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19169");
        Then("Approach12_02");
    }

    public static void Approach12_02() { IshanSays("#19170"); Then("Approach12_03"); }

    /// <summary>
    /// Puts side5_102X at 2, below the 3 to 4 range that the Searching topic needs.
    /// </summary>
    public static void Approach12_03()
    {
        Script.quest.setQuestState("side5_102X", 2);
        IshanSays("#19171");
        Then("Start");
    }

    public static void Searching13_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_searching", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19172");
        Then("Searching13_02");
    }

    public static void Searching13_02() { IshanSays("#19173"); Then("Start"); }

    public static void Demontamers14_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_demontamers", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19174");
        Then("Demontamers14_02");
    }

    public static void Demontamers14_02() { PlayerSays("#19175"); Then("Demontamers14_03"); }
    public static void Demontamers14_03() { IshanSays("#19176"); Then("Demontamers14_04"); }

    /// <summary>
    /// Finishes side5_102X at 8, which makes the Champion topic eligible, and grants 300000
    /// experience.
    /// </summary>
    public static void Demontamers14_04()
    {
        Script.quest.setQuestFinished("side5_102X", 8);
        ScriptShadows.add_exp(300000ul);
        IshanSays("#19177");
        Then("Start");
    }

    public static void Champion15_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_champion", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19178");
        Then("Champion15_02");
    }

    public static void Champion15_02() { IshanSays("#19179"); Then("Champion15_03"); }

    /// <summary>
    /// Starts side5_104 at 2; ChampionDead is offered only once that quest reaches 6.
    /// </summary>
    public static void Champion15_03()
    {
        Script.quest.setQuestState("side5_104", 2);
        IshanSays("#19180");
        Then("Start");
    }

    public static void ChampionDead16_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_champion_dead", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19181");
        Then("ChampionDead16_02");
    }

    public static void ChampionDead16_02() { IshanSays("#19182"); Then("Start"); }

    public static void AknushDead17_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch5ishandial_aknush_dead", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19183");
        Then("AknushDead17_02");
    }

    /// <summary>
    /// Finishes side5_105 at 8 and grants 600000 experience.
    /// </summary>
    public static void AknushDead17_02()
    {
        IshanSays("#19184");
        Then("Start");
        Script.quest.setQuestFinished("side5_105", 8);
        ScriptShadows.add_exp(600000ul);
    }

    public static void Adoption21_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch6ishandial_adoption", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19142");
        Then("Adoption21_02");
    }

    public static void Adoption21_02() { IshanSays("#19143"); Then("Adoption21_03"); }
    public static void Adoption21_03() { PlayerSays("#19144"); Then("Adoption21_04"); }
    public static void Adoption21_04() { PlayerSays("#19145"); Then("Adoption21_05"); }

    /// <summary>
    /// If the quest being finished is the active one, main6_3C is made active first; the null check
    /// covers having no active quest. Then main6_4C is finished at 5, main6_3C set to 6, and
    /// 1500000 experience granted.
    /// </summary>
    public static void Adoption21_05()
    {
        IshanSays("#19146");
        Then("Start");
        if (QuestManager.activeQuest != null && QuestManager.activeQuest.id == "main6_4C")
        {
            Script.quest.setQuestActive("main6_3C", true);
        }
        Script.quest.setQuestFinished("main6_4C", 5);
        Script.quest.setQuestState("main6_3C", 6);
        ScriptShadows.add_exp(1500000ul);
    }

    public static void Kiri22_01()
    {
        ScriptShadows.follow_player();
        Script.quest.setQuestHelperState("ch6ishandial_kiri", 2);
        ScriptShadows.dialogue_init(PlayerName, "#19147");
        Then("Kiri22_02");
    }

    public static void Kiri22_02() { IshanSays("#19148"); Then("Start"); }

    public static void End618_01() { PlayerSays("#19136"); Then("End618_02"); }
    public static void End618_02() { IshanSays("#19137"); Then("End618_03"); }

    /// <summary>
    /// Shared ending of the Moonchalice and Tithe paths: gives the special_moonchalice item, sets
    /// main2_8 to 5, finishes main5_1 at 4 and grants 250000 experience.
    /// </summary>
    public static void End618_03()
    {
        IshanSays("#19138");
        Then("End618_04");
        ScriptShadows.add_item("special_moonchalice", string.Empty, null, false);
        Script.quest.setQuestState("main2_8", 5);
        Script.quest.setQuestFinished("main5_1", 4);
        ScriptShadows.add_exp(250000ul);
    }

    /// <summary>
    /// Starts main5_5 at state 2 and returns to the hub.
    /// </summary>
    public static void End618_04()
    {
        PlayerSays("#19139");
        Then("Start");
        Script.quest.setQuestState("main5_5", 2);
    }

    /// <summary>
    /// Target of the MustGo exit; closes the dialogue through endDialogue(true).
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
