/// <summary>
/// Runs the conversation with the actor ch2_o_saleen as a chain of static steps: Start picks an
/// opening from the hero and quest flags, and each later step turns the camera, queues one line,
/// and names the next step by passing its method name as a string to dialogue_add_question.
/// MainChoice is the hub that most chains return to; it lists topics gated on Script.quest states,
/// helper flags and held items, then Shop, an optional Junk sale and End. Shared progress lives
/// only in Script.quest, and several helper flags follow the same pattern: 1 shows a topic in
/// MainChoice, and the topic's final step writes 2 to hide it again. Cargo25 moves cargo_side2_104
/// to 3 and starts four deliveries, and each delivery ending raises cargo by one up to 6. The
/// ending that finds cargo already at 6 leads into CargoEnd28_01, which finishes the cargo quest
/// and settles merchants_side2_102.
/// </summary>
public class dialogue_saleen
{
    public static void Start()
    {
        // The actor is turned toward the player before any branch is chosen, so this runs even for
        // the hero who is turned away on the next check.
        ScriptShadows.look_at_player("ch2_o_saleen");
        // For Zaar the dialogue is closed at once and only a popup over the actor is shown, but
        // the merchants_side2_102 block at the end of this method sits outside the if/else chain
        // and still runs for Zaar.
        if (ScriptShadows.is_player("Zaar"))
        {
            Script.dialogue.endDialogue(true);
            ScriptShadows.add_actor_popup("ch2_o_saleen", "#5602", 2f);
        }
        else if (Script.quest.getQuestHelperState("ch2saleenfirsttime") == 1)
        {
            // First visit, with ch2saleenfirsttime at 1. If ch2lostmerchant has reached 2, the
            // Intro12 chain runs; otherwise the shorter Intro13 chain runs. Both are entered
            // through the single queued question, so the player sees one continue option here.
            if (Script.quest.getQuestHelperState("ch2lostmerchant") == 2)
            {
                // In the Intro12 opening Kalig speaks first with the camera on the player. With
                // any other hero the actor speaks first and the camera follows the actor; the next
                // step is the same either way.
                if (ScriptShadows.is_enabled_player("Kalig"))
                {
                    ScriptShadows.follow_player();
                    ScriptShadows.dialogue_init("#100027", "#5421");
                }
                else
                {
                    ScriptShadows.follow_actor("ch2_o_saleen");
                    ScriptShadows.dialogue_init("#100051", "#5420");
                }
                ScriptShadows.dialogue_add_question("#111", "Intro12_01");
            }
            else
            {
                // The camera is set once for all three hero checks. These are separate ifs rather
                // than else-ifs, so more than one dialogue_init runs in the same call if more than
                // one of these heroes is enabled.
                ScriptShadows.follow_player();
                if (ScriptShadows.is_enabled_player("Kalig"))
                {
                    ScriptShadows.dialogue_init("#100027", "#5436");
                }
                if (ScriptShadows.is_enabled_player("eria"))
                {
                    ScriptShadows.dialogue_init("#100001", "#5437");
                }
                if (ScriptShadows.is_enabled_player("archer"))
                {
                    ScriptShadows.dialogue_init("#100022", "#5438");
                }
                // Intro13_01 sends eria straight back to MainChoice and moves Kalig and archer on
                // to Intro13_02, so this one question leads to chains of different lengths.
                ScriptShadows.dialogue_add_question("#111", "Intro13_01");
            }
            // This is written after the question is queued, whichever sub-branch ran, and the
            // value 2 keeps later visits out of this branch. If a first-visit chain is left
            // partway, the flag is already 2 and this opening does not replay.
            Script.quest.setQuestHelperState("ch2saleenfirsttime", 2);
        }
        else if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
        {
            // This branch is taken when the first-visit flag is not 1 and ch2lostcargodone is 2,
            // which CargoEnd28_05 writes. It plays the two Intro16 lines on each such visit
            // instead of a random greeting.
            ScriptShadows.follow_player();
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.dialogue_init("#100027", "#5448");
            }
            if (ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.dialogue_init("#100001", "#5449");
            }
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.dialogue_init("#100022", "#5450");
            }
            ScriptShadows.dialogue_add_question("#111", "Intro16_01");
        }
        else
        {
            // This is the default greeting when neither the first-visit nor the finished-cargo
            // case applies. The actor speaks one randomly chosen line, and the question leads
            // straight to the hub.
            ScriptShadows.follow_actor("ch2_o_saleen");
            // The three ifs below cover only 1, 2 and 3. Any other value from random leaves no
            // opening line, but MainChoice is still queued after them.
            int single_line = ScriptShadows.random(1, 3); //random
            if (single_line == 1)
            {
                ScriptShadows.dialogue_init("#100051", "#5445");
            }
            if (single_line == 2)
            {
                ScriptShadows.dialogue_init("#100051", "#5446");
            }
            if (single_line == 3)
            {
                ScriptShadows.dialogue_init("#100051", "#5447");
            }
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        // This resynchronises the merchants quest with cargo progress whenever it sits at 8. With
        // cargo at 7 or more, it becomes 9 if parchment01_check is at least 2, otherwise 7. With
        // cargo from 2 to 6 it becomes 5, and with cargo below 2 it stays 8. Example: merchants 8
        // and cargo 4 gives 5.
        if (Script.quest.getQuestState("merchants_side2_102") == 8)
        {
            if (Script.quest.getQuestState("cargo_side2_104") >= 7)
            {
                if (Script.quest.getQuestHelperState("parchment01_check") >= 2)
                {
                    Script.quest.setQuestState("merchants_side2_102", 9);
                }
                else
                {
                    Script.quest.setQuestState("merchants_side2_102", 7);
                }
            }
            else if (Script.quest.getQuestState("cargo_side2_104") > 1 && Script.quest.getQuestState("cargo_side2_104") < 7)
            {
                Script.quest.setQuestState("merchants_side2_102", 5);
            }
        }
    }

    public static void Intro12_01()
    {
        // This is the player side of the Intro12 chain. The line is picked with is_enabled_player,
        // as in the other first-visit steps, and the flow always continues to Intro12_02 whichever
        // lines were queued.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5422");
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5423");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5424");
        }
        ScriptShadows.dialogue_add_question("#111", "Intro12_02");
    }

    public static void Intro12_02()
    {
        // The actor answers with the camera on the actor. The same hero checks choose which of
        // three replies is queued, and each path continues to Intro12_03.
        ScriptShadows.follow_actor("ch2_o_saleen");
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5425");
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100051", "#5426");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100051", "#5427");
        }
        ScriptShadows.dialogue_add_question("#111", "Intro12_03");
    }

    public static void Intro12_03()
    {
        // This is a second actor reply keyed by the same hero checks. No quest state changes in
        // the Intro12 chain until Intro12_04.
        ScriptShadows.follow_actor("ch2_o_saleen");
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5428");
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100051", "#5429");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100051", "#5430");
        }
        ScriptShadows.dialogue_add_question("#111", "Intro12_04");
    }

    /// <summary>
    /// The next step depends on the hero. Kalig returns to the menu, while eria and archer go on
    /// to Intro12_05. Because these are separate ifs, several questions are
    /// added when more than one hero is enabled.
    /// </summary>
    public static void Intro12_04()
    {
        // The camera stays on the actor for the per-hero lines and questions that follow.
        ScriptShadows.follow_actor("ch2_o_saleen");
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5431");
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100051", "#5432");
            ScriptShadows.dialogue_add_question("#111", "Intro12_05");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100051", "#5433");
            ScriptShadows.dialogue_add_question("#111", "Intro12_05");
        }
        // Each of these helper flags moves only from 1 to 2. A flag still at 0 or already at 2 is
        // left as it is, so running the chain again does not push anything past 2.
        if (Script.quest.getQuestHelperState("ch2saleen") == 1)
        {
            Script.quest.setQuestHelperState("ch2saleen", 2);
        }
        // ch2caravanlost at 2 is one of the two conditions for the Caravan topic in MainChoice. It
        // also makes SobStory23_01 skip the long story.
        if (Script.quest.getQuestHelperState("ch2caravanlost") == 1)
        {
            Script.quest.setQuestHelperState("ch2caravanlost", 2);
        }
        if (Script.quest.getQuestHelperState("ch2saleenarashad") == 1)
        {
            Script.quest.setQuestHelperState("ch2saleenarashad", 2);
        }
        // The merchants quest maps 2 to 7, and 3 or 4 to 9. Other values are kept. Because the
        // checks form an else-if chain, a value written here is not read again in this call, so 2
        // becomes 7 and stops there. Arashad21_05 applies the same mapping.
        if (Script.quest.getQuestState("merchants_side2_102") == 2)
        {
            Script.quest.setQuestState("merchants_side2_102", 7);
        }
        else if (Script.quest.getQuestState("merchants_side2_102") == 3)
        {
            Script.quest.setQuestState("merchants_side2_102", 9);
        }
        else if (Script.quest.getQuestState("merchants_side2_102") == 4)
        {
            Script.quest.setQuestState("merchants_side2_102", 9);
        }
    }

    public static void Intro12_05()
    {
        // There is no Kalig case here because Intro12_04 routes only eria and archer to this step.
        // The step returns to the hub.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5434");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5435");
        }
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
    }

    public static void Intro13_01()
    {
        // Each hero queues its own next step: eria goes back to MainChoice, while Kalig and archer
        // continue to Intro13_02.
        ScriptShadows.follow_actor("ch2_o_saleen");
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5439");
            ScriptShadows.dialogue_add_question("#111", "Intro13_02");
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100051", "#5440");
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100051", "#5441");
            ScriptShadows.dialogue_add_question("#111", "Intro13_02");
        }
        // This is the same 1-to-2 move on ch2saleen that Intro12_04 makes, so either first-visit
        // chain marks it.
        if (Script.quest.getQuestHelperState("ch2saleen") == 1)
        {
            Script.quest.setQuestHelperState("ch2saleen", 2);
        }
    }

    public static void Intro13_02()
    {
        // Camera and speaker differ by hero here. Kalig gets an actor reply and returns to the
        // hub, while archer speaks with the camera on the player and then goes to Intro13_03.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.follow_actor("ch2_o_saleen");
            ScriptShadows.dialogue_init("#100051", "#5442");
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100022", "#5443");
            ScriptShadows.dialogue_add_question("#111", "Intro13_03");
        }
    }

    public static void Intro13_03()
    {
        // Within this class, only the archer branch of Intro13_02 queues this step. It ends the
        // Intro13 chain with one actor line.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5444");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
    }

    public static void Intro16_01()
    {
        // This is the first of the two Intro16 steps that Start uses once ch2lostcargodone is 2.
        // Neither step changes quest state.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5451");
        ScriptShadows.dialogue_add_question("#111", "Intro16_02");
    }

    public static void Intro16_02()
    {
        // This is the last Intro16 line and returns to the hub.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5452");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
    }

    public static void MainChoice()
    {
        // This is the hub. One random greeting is queued, then every topic whose gate passes is
        // added. Shop and End are always added last.
        ScriptShadows.follow_actor("ch2_o_saleen");
        // Values 1 to 5 each pick one greeting. A value outside 1 to 5 from random queues no
        // greeting, but the topics are still added.
        int single_line = ScriptShadows.random(1, 5); //random
        if (single_line == 1)
        {
            ScriptShadows.dialogue_init("#100051", "#5453");
        }
        if (single_line == 2)
        {
            ScriptShadows.dialogue_init("#100051", "#5454");
        }
        if (single_line == 3)
        {
            ScriptShadows.dialogue_init("#100051", "#5455");
        }
        if (single_line == 4)
        {
            ScriptShadows.dialogue_init("#100051", "#5456");
        }
        if (single_line == 5)
        {
            ScriptShadows.dialogue_init("#100051", "#5457");
        }
        // The Arashad topic needs ch2salarashad at 1 and merchants_side2_102 strictly between 1
        // and 9, so states 2 to 8 qualify. Arashad21_05 writes ch2salarashad 2, which removes the
        // topic.
        if (Script.quest.getQuestHelperState("ch2salarashad") == 1 && Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("merchants_side2_102") < 9)
        {
            ScriptShadows.dialogue_add_question("#5458", "Arashad21_01");
        }
        // This topic is shown while ch2salshop is 1. SetUpShop22_02 writes 2, which hides it.
        if (Script.quest.getQuestHelperState("ch2salshop") == 1)
        {
            ScriptShadows.dialogue_add_question("#5459", "SetUpShop22_01");
        }
        // The Caravan topic needs both flags. ch2caravanlost becomes 2 through Intro12_04 or
        // SobStory23_05, and Caravan24_08 sets ch2salcaravan to 2, which hides the topic.
        if (Script.quest.getQuestHelperState("ch2salcaravan") == 1 && Script.quest.getQuestHelperState("ch2caravanlost") == 2)
        {
            ScriptShadows.dialogue_add_question("#5460", "Caravan24_01");
        }
        // The Cargo topic appears only at exactly 2, which Caravan24_08 sets. Cargo25_04 moves
        // cargo to 3, which hides the topic and starts the range the delivery endings count
        // through.
        if (Script.quest.getQuestState("cargo_side2_104") == 2)
        {
            ScriptShadows.dialogue_add_question("#5461", "Cargo25_01");
        }
        // The Sebekan topic needs ch2sebekan at 2 and ch2salsebekan at 1. Sebekan26_08 sets the
        // second flag to 2, which hides it.
        if (Script.quest.getQuestHelperState("ch2sebekan") == 2 && Script.quest.getQuestHelperState("ch2salsebekan") == 1)
        {
            ScriptShadows.dialogue_add_question("#5462", "Sebekan26_01");
        }
        // The Stockade topic needs main1_5C at exactly 3 and ch2salstockade at 1. Stockade27_07
        // closes it by setting the flag to 2.
        if (Script.quest.getQuestHelperState("ch2salstockade") == 1 && Script.quest.getQuestState("main1_5C") == 3)
        {
            ScriptShadows.dialogue_add_question("#5463", "Stockade27_01");
        }
        // Each delivery intro shows at state 2. Cargo25_05, Cargo25_06, Cargo25_07 and Cargo25_10
        // set these four states to 2, and the last step of each intro chain sets 3.
        if (Script.quest.getQuestState("reaper_side2_104_1") == 2)
        {
            ScriptShadows.dialogue_add_question("#5464", "Reaper29_01");
        }
        if (Script.quest.getQuestState("egg_side2_104_2") == 2)
        {
            ScriptShadows.dialogue_add_question("#5465", "Egg210_01");
        }
        if (Script.quest.getQuestState("silk_side2_104_3") == 2)
        {
            ScriptShadows.dialogue_add_question("#5466", "Silk211_01");
        }
        if (Script.quest.getQuestState("supply_side2_104_4") == 2)
        {
            ScriptShadows.dialogue_add_question("#5467", "Supply212_01");
        }
        // A delivery ending needs the item, cargo past 2 and the delivery past 1. The item alone
        // is not enough until Cargo25 has started both quests.
        if (ScriptShadows.has_item("special_reaper") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("reaper_side2_104_1") > 1)
        {
            ScriptShadows.dialogue_add_question("#5468", "ReaperEnd213_01");
        }
        // The egg ending also opens with egg_side2_104_2 at 6 and no egg held. This is why
        // EggEnd214_03 removes the egg only when it is present.
        if (Script.quest.getQuestState("egg_side2_104_2") == 6 || ScriptShadows.has_item("special_griffinegg"))
        {
            if (Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("egg_side2_104_2") > 1)
            {
                ScriptShadows.dialogue_add_question("#5469", "EggEnd214_01");
            }
        }
        // The bad-silk topic is gated on holding special15 alone, with no quest-state check. Its
        // chain does not take the item, so the topic is offered while special15 is held.
        if (ScriptShadows.has_item("special15"))
        {
            ScriptShadows.dialogue_add_question("#5470", "SilkEndBad215_01");
        }
        // The good-silk ending uses the same three-part gate as the reaper and supply endings,
        // with special_silkbolts as the item.
        if (ScriptShadows.has_item("special_silkbolts") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("silk_side2_104_3") > 1)
        {
            ScriptShadows.dialogue_add_question("#5471", "SilkEndGood216_01");
        }
        if (ScriptShadows.has_item("special_manifest") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("supply_side2_104_4") > 1)
        {
            ScriptShadows.dialogue_add_question("#5472", "SupplyEnd217_01");
        }
        // Shop is added on every pass, and choosing it calls the Shop method below.
        ScriptShadows.dialogue_add_question("#5473", "Shop");
        // The Junk option is added only when a player object exists and holds junk. It uses a
        // numeric question call, and its label ends in " (", text 2129, ": ", the sell value and
        // ")". With a value of 120 the label ends in ": 120)".
        if (Game.player && Game.player.HasJunkItems())
        {
            Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("saleen").ToString() + ")", false);
        }
        // End is added after all the other options and simply closes the dialogue.
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void Arashad21_01()
    {
        // This step and the later topic chains use is_player instead of the is_enabled_player
        // checks of the Intro steps. Kalig's path adds Arashad21_02 before all heroes meet again
        // at Arashad21_03.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5474");
            ScriptShadows.dialogue_add_question("#111", "Arashad21_02");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5475");
            ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5476");
            ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
        }
    }

    public static void Arashad21_02()
    {
        // Only Kalig's branch of Arashad21_01 queues this step, which is why it always uses the
        // Kalig-paired first argument without a hero check.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#5477");
        ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
    }

    public static void Arashad21_03()
    {
        // The actor replies per hero. Every path continues to Arashad21_04.
        ScriptShadows.follow_actor("ch2_o_saleen");
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5478");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100051", "#5479");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100051", "#5480");
        }
        ScriptShadows.dialogue_add_question("#111", "Arashad21_04");
    }

    public static void Arashad21_04()
    {
        // The player answers once more with a per-hero line before the closing actor line in
        // Arashad21_05.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5481");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5482");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5483");
        }
        ScriptShadows.dialogue_add_question("#111", "Arashad21_05");
    }

    public static void Arashad21_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // The chain goes on into SobStory23_01 rather than back to the hub. The story there is
        // skipped if ch2caravanlost is already 2.
        ScriptShadows.dialogue_init("#100051", "#5484");
        ScriptShadows.dialogue_add_question("#111", "SobStory23_01");
        if (Script.quest.getQuestHelperState("ch2saleenarashad") == 1)
        {
            Script.quest.setQuestHelperState("ch2saleenarashad", 2);
        }
        // This is the same merchants mapping as in Intro12_04: 2 becomes 7, and 3 or 4 becomes 9.
        // Since either chain can apply it, the second one to run finds 7 or 9 and changes nothing.
        if (Script.quest.getQuestState("merchants_side2_102") == 2)
        {
            Script.quest.setQuestState("merchants_side2_102", 7);
        }
        else if (Script.quest.getQuestState("merchants_side2_102") == 3)
        {
            Script.quest.setQuestState("merchants_side2_102", 9);
        }
        else if (Script.quest.getQuestState("merchants_side2_102") == 4)
        {
            Script.quest.setQuestState("merchants_side2_102", 9);
        }
        // This is written without a check, so the Arashad topic in MainChoice is hidden after one
        // pass. Note that it is a different flag from ch2saleenarashad, which is updated just
        // above.
        Script.quest.setQuestHelperState("ch2salarashad", 2);
    }

    public static void SetUpShop22_01()
    {
        // The player opens the shop topic with one line chosen by hero, then the actor replies in
        // SetUpShop22_02.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5485");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5486");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5487");
        }
        ScriptShadows.dialogue_add_question("#111", "SetUpShop22_02");
    }

    public static void SetUpShop22_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5488");
        ScriptShadows.dialogue_add_question("#111", "SobStory23_01");
        // Setting 2 hides the shop topic in MainChoice. Like the Arashad chain, this chain
        // continues into SobStory23_01.
        Script.quest.setQuestHelperState("ch2salshop", 2);
    }

    public static void SobStory23_01()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // If ch2caravanlost is already 2, a single line returns to the hub. Otherwise the
        // four-step story runs, and SobStory23_05 sets the flag to 2, so the story plays at most
        // once by this path.
        if (Script.quest.getQuestHelperState("ch2caravanlost") == 2)
        {
            ScriptShadows.dialogue_init("#100051", "#5489");
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else
        {
            ScriptShadows.dialogue_init("#100051", "#5490");
            ScriptShadows.dialogue_add_question("#111", "SobStory23_02");
        }
    }

    public static void SobStory23_02()
    {
        // This is a fixed actor line in the middle of the story, with no branching or state
        // change.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5491");
        ScriptShadows.dialogue_add_question("#111", "SobStory23_03");
    }

    public static void SobStory23_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5492");
        ScriptShadows.dialogue_add_question("#111", "SobStory23_04");
    }

    public static void SobStory23_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5493");
        ScriptShadows.dialogue_add_question("#111", "SobStory23_05");
    }

    public static void SobStory23_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5494");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // This moves the flag from 1 to 2 only. Together with ch2salcaravan at 1 it unlocks the
        // Caravan topic on the next MainChoice, which is queued just above.
        if (Script.quest.getQuestHelperState("ch2caravanlost") == 1)
        {
            Script.quest.setQuestHelperState("ch2caravanlost", 2);
        }
    }

    public static void Caravan24_01()
    {
        // Kalig gets one extra actor line through Caravan24_02Start. Eria and archer go directly
        // to Caravan24_02, where both paths meet.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5495");
            ScriptShadows.dialogue_add_question("#111", "Caravan24_02Start");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5496");
            ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5497");
            ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
        }
    }

    public static void Caravan24_02Start()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // This is an actor line reached only from Kalig's branch of Caravan24_01. It rejoins the
        // shared chain at Caravan24_02.
        ScriptShadows.dialogue_init("#100051", "#5506");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
    }

    public static void Caravan24_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5498");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_03");
    }

    public static void Caravan24_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // This is an if/else rather than three ifs: Kalig gets one line and every other hero gets
        // the other, so exactly one line is queued.
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100051", "#5499");
        }
        else
        {
            ScriptShadows.dialogue_init("#100051", "#5500");
        }
        ScriptShadows.dialogue_add_question("#111", "Caravan24_04");
    }

    public static void Caravan24_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // Caravan24_04 to Caravan24_07 are fixed actor lines chained by name. Renaming any of
        // these methods breaks the string that points to it.
        ScriptShadows.dialogue_init("#100051", "#5501");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_05");
    }

    public static void Caravan24_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5502");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_06");
    }

    public static void Caravan24_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5503");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_07");
    }

    public static void Caravan24_07()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5504");
        ScriptShadows.dialogue_add_question("#111", "Caravan24_08");
    }

    public static void Caravan24_08()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5505");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // This overwrites cargo_side2_104 with 2 whatever it held before, which shows the Cargo
        // topic. ch2salcaravan at 2 hides the Caravan topic in the same step.
        Script.quest.setQuestState("cargo_side2_104", 2);
        Script.quest.setQuestHelperState("ch2salcaravan", 2);
    }

    public static void Cargo25_01()
    {
        // The player opens the cargo briefing with a line chosen by hero. The rest of the Cargo25
        // chain is actor lines that start the quests one at a time.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5507");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5508");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5509");
        }
        ScriptShadows.dialogue_add_question("#111", "Cargo25_02");
    }

    public static void Cargo25_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5510");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_03");
    }

    public static void Cargo25_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5511");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_04");
    }

    public static void Cargo25_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5512");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_05");
        // Cargo moves to 3, the base value that the four delivery endings count up from. If
        // merchants is at 8 it becomes 5, the same result Start gives for cargo between 2 and 6.
        Script.quest.setQuestState("cargo_side2_104", 3);
        if (Script.quest.getQuestState("merchants_side2_102") == 8)
        {
            Script.quest.setQuestState("merchants_side2_102", 5);
        }
    }

    public static void Cargo25_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5513");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_06");
        // Setting the reaper delivery to 2 makes its Reaper29 intro appear in MainChoice. The
        // other deliveries are started in later steps of this chain.
        Script.quest.setQuestState("reaper_side2_104_1", 2);
    }

    public static void Cargo25_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5514");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_07");
        // The egg delivery starts at 2 and shows the Egg210 topic.
        Script.quest.setQuestState("egg_side2_104_2", 2);
    }

    public static void Cargo25_07()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5515");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_08");
        // The silk delivery starts at 2 and shows the Silk211 topic.
        Script.quest.setQuestState("silk_side2_104_3", 2);
    }

    public static void Cargo25_08()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5516");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_09");
    }

    public static void Cargo25_09()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5517");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_10");
    }

    public static void Cargo25_10()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5518");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_11");
        // The supply delivery is started last in the chain, after two lines with no state change.
        Script.quest.setQuestState("supply_side2_104_4", 2);
    }

    public static void Cargo25_11()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5519");
        ScriptShadows.dialogue_add_question("#111", "Cargo25_12");
    }

    public static void Cargo25_12()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5520");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // The free-buy counter is reset to 0 here, and each delivery ending then raises it by one.
        // After three endings it is 3.
        Script.quest.setQuestHelperState("ch2freebuys", 0);
    }

    public static void Sebekan26_01()
    {
        // The player opens with a line chosen by hero. Sebekan26_02 to Sebekan26_07 are fixed
        // actor lines with no state change.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5521");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5522");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5523");
        }
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_02");
    }

    public static void Sebekan26_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5524");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_03");
    }

    public static void Sebekan26_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5525");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_04");
    }

    public static void Sebekan26_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5526");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_05");
    }

    public static void Sebekan26_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5527");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_06");
    }

    public static void Sebekan26_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5528");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_07");
    }

    public static void Sebekan26_07()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5529");
        ScriptShadows.dialogue_add_question("#111", "Sebekan26_08");
    }

    public static void Sebekan26_08()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5530");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // The Sebekan topic is hidden once the whole chain has been played.
        Script.quest.setQuestHelperState("ch2salsebekan", 2);
    }

    public static void Stockade27_01()
    {
        ScriptShadows.follow_player();
        // The Stockade chain opens on the player side, then runs through six actor lines.
        ScriptShadows.dialogue_init("#100022", "#5531");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_02");
    }

    public static void Stockade27_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5532");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_03");
    }

    public static void Stockade27_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5533");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_04");
    }

    public static void Stockade27_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5534");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_05");
    }

    public static void Stockade27_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5535");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_06");
    }

    public static void Stockade27_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5536");
        ScriptShadows.dialogue_add_question("#111", "Stockade27_07");
    }

    public static void Stockade27_07()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5537");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // The Stockade topic is hidden only after the last line, so leaving midway leaves it
        // offered.
        Script.quest.setQuestHelperState("ch2salstockade", 2);
    }

    public static void CargoEnd28_01()
    {
        // Within this class, this step is queued only by a delivery ending that found cargo at 6,
        // so it runs after all four deliveries are handed in.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5574");
        ScriptShadows.dialogue_add_question("#111", "CargoEnd28_02");
        // The cargo quest is finished here with 7 as the second argument, and 1000 experience is
        // granted once in the same step.
        Script.quest.setQuestFinished("cargo_side2_104", 7);
        ScriptShadows.add_exp(1000L);
        // This applies when merchants is from 2 to 9. It becomes 9 if ch2ibnardone is 2 or
        // parchment01_check is at least 2, otherwise 7. Example: state 5 with the parchment check
        // at 1 and no ibnar flag gives 7, while values 1 or 10 are left untouched.
        if (Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("merchants_side2_102") < 10)
        {
            if (Script.quest.getQuestHelperState("ch2ibnardone") == 2)
            {
                Script.quest.setQuestState("merchants_side2_102", 9);
            }
            else if (Script.quest.getQuestHelperState("parchment01_check") >= 2)
            {
                Script.quest.setQuestState("merchants_side2_102", 9);
            }
            else
            {
                Script.quest.setQuestState("merchants_side2_102", 7);
            }
        }
    }

    public static void CargoEnd28_02()
    {
        // CargoEnd28_02 to CargoEnd28_04 are fixed actor lines leading to the branch in
        // CargoEnd28_05.
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5575");
        ScriptShadows.dialogue_add_question("#111", "CargoEnd28_03");
    }

    public static void CargoEnd28_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5576");
        ScriptShadows.dialogue_add_question("#111", "CargoEnd28_04");
    }

    public static void CargoEnd28_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5577");
        ScriptShadows.dialogue_add_question("#111", "CargoEnd28_05");
    }

    public static void CargoEnd28_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5578");
        // Once this is 2, Start takes the Intro16 opening on later visits instead of a random
        // greeting.
        Script.quest.setQuestHelperState("ch2lostcargodone", 2);
        // Two more lines play only if ch2saleenarashad reached 2 through Intro12_04 or
        // Arashad21_05. Otherwise the chain returns to the hub here.
        if (Script.quest.getQuestHelperState("ch2saleenarashad") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "CargoEnd28_06");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
    }

    public static void CargoEnd28_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5579");
        ScriptShadows.dialogue_add_question("#111", "CargoEnd28_07");
    }

    public static void CargoEnd28_07()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        // This is the end of the optional pair. It writes the same ch2lostcargodone value as
        // CargoEnd28_05 before returning to the hub.
        ScriptShadows.dialogue_init("#100051", "#5580");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        Script.quest.setQuestHelperState("ch2lostcargodone", 2);
    }

    public static void Reaper29_01()
    {
        // The reaper intro opens with a player line chosen by hero, and Reaper29_02 to Reaper29_06
        // follow as actor lines.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5538");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5539");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5540");
        }
        ScriptShadows.dialogue_add_question("#111", "Reaper29_02");
    }

    public static void Reaper29_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5541");
        ScriptShadows.dialogue_add_question("#111", "Reaper29_03");
    }

    public static void Reaper29_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5542");
        ScriptShadows.dialogue_add_question("#111", "Reaper29_04");
    }

    public static void Reaper29_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5543");
        ScriptShadows.dialogue_add_question("#111", "Reaper29_05");
    }

    public static void Reaper29_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5544");
        ScriptShadows.dialogue_add_question("#111", "Reaper29_06");
    }

    public static void Reaper29_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5545");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Setting 3 hides the reaper intro topic. The ending topic needs the reaper state above 1,
        // so it stays reachable once special_reaper is held.
        Script.quest.setQuestState("reaper_side2_104_1", 3);
    }

    public static void Egg210_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5546");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5547");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5548");
        }
        ScriptShadows.dialogue_add_question("#111", "Egg210_02");
    }

    public static void Egg210_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5549");
        ScriptShadows.dialogue_add_question("#111", "Egg210_03");
    }

    public static void Egg210_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5550");
        ScriptShadows.dialogue_add_question("#111", "Egg210_04");
    }

    public static void Egg210_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5551");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Setting 3 hides the egg intro, and the egg ending only needs this state above 1.
        Script.quest.setQuestState("egg_side2_104_2", 3);
    }

    public static void Silk211_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5552");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5553");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5554");
        }
        ScriptShadows.dialogue_add_question("#111", "Silk211_02");
    }

    public static void Silk211_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5555");
        ScriptShadows.dialogue_add_question("#111", "Silk211_03");
    }

    public static void Silk211_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5556");
        ScriptShadows.dialogue_add_question("#111", "Silk211_04");
    }

    public static void Silk211_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5557");
        ScriptShadows.dialogue_add_question("#111", "Silk211_05");
    }

    public static void Silk211_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5558");
        ScriptShadows.dialogue_add_question("#111", "Silk211_06");
    }

    public static void Silk211_06()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5559");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Setting 3 hides the silk intro while leaving the good-silk ending open once the bolts
        // are held.
        Script.quest.setQuestState("silk_side2_104_3", 3);
    }

    public static void Supply212_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5560");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5561");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5562");
        }
        ScriptShadows.dialogue_add_question("#111", "Supply212_02");
    }

    public static void Supply212_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5563");
        ScriptShadows.dialogue_add_question("#111", "Supply212_03");
    }

    public static void Supply212_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5564");
        ScriptShadows.dialogue_add_question("#111", "Supply212_04");
    }

    public static void Supply212_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5565");
        ScriptShadows.dialogue_add_question("#111", "Supply212_05");
    }

    public static void Supply212_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5566");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Setting 3 hides the supply intro, and the manifest ending only needs this state above 1.
        Script.quest.setQuestState("supply_side2_104_4", 3);
    }

    public static void ReaperEnd213_01()
    {
        // The reaper hand-in starts with a per-hero player line. The rewards and counters are
        // applied in ReaperEnd213_05.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5567");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5568");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5569");
        }
        ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_02");
    }

    public static void ReaperEnd213_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5570");
        ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_03");
    }

    public static void ReaperEnd213_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5571");
        ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_04");
    }

    public static void ReaperEnd213_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5572");
        ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_05");
    }

    public static void ReaperEnd213_05()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5573");
        // This is the shared delivery counter: 3 becomes 4, 4 becomes 5 and 5 becomes 6, each time
        // returning to the hub. At 6 it stays 6 and leads to CargoEnd28_01. Example: the first
        // delivery handed in sees 3 and writes 4, so the fourth one sees 6. Values outside 3 to 6
        // queue no question.
        if (Script.quest.getQuestState("cargo_side2_104") == 3)
        {
            Script.quest.setQuestState("cargo_side2_104", 4);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 4)
        {
            Script.quest.setQuestState("cargo_side2_104", 5);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 5)
        {
            Script.quest.setQuestState("cargo_side2_104", 6);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 6)
        {
            ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
        }
        // The reaper item is removed without a presence check, unlike the egg ending. The
        // MainChoice gate required special_reaper to be held.
        ScriptShadows.remove_item("special_reaper", 1);
        // The reaper delivery is finished with 10, and 3000 experience is granted. Each delivery
        // ending passes its own finish value and experience amount.
        Script.quest.setQuestFinished("reaper_side2_104_1", 10);
        ScriptShadows.add_exp(3000L);
        // One free item charge is added to the saleen shop for each delivery ending. The u suffix
        // makes the argument unsigned.
        ShopsManager.Instance.AddFreeItemCharge("saleen", 1u);
        // The else-if chain raises ch2freebuys by exactly one per call, from 0 up to 5, and at 5
        // or more nothing changes. Example: 2 becomes 3, and the write is not read again in the
        // same call.
        if (Script.quest.getQuestHelperState("ch2freebuys") == 0)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 1);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 1)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 2);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 2)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 3);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 3)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 4);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 4)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 5);
        }
    }

    public static void EggEnd214_01()
    {
        // The egg hand-in starts with a per-hero player line. This chain is one step shorter than
        // the reaper chain.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5581");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5582");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5583");
        }
        ScriptShadows.dialogue_add_question("#111", "EggEnd214_02");
    }

    public static void EggEnd214_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5584");
        ScriptShadows.dialogue_add_question("#111", "EggEnd214_03");
    }

    public static void EggEnd214_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5585");
        // This is the same cargo counter as the reaper ending: 3 to 6 advances by one, and 6 leads
        // on to CargoEnd28_01.
        if (Script.quest.getQuestState("cargo_side2_104") == 3)
        {
            Script.quest.setQuestState("cargo_side2_104", 4);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 4)
        {
            Script.quest.setQuestState("cargo_side2_104", 5);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 5)
        {
            Script.quest.setQuestState("cargo_side2_104", 6);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 6)
        {
            ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
        }
        // The egg ending can open with egg_side2_104_2 at 6 and no egg held, so the removal is
        // guarded.
        if (ScriptShadows.has_item("special_griffinegg"))
        {
            ScriptShadows.remove_item("special_griffinegg", 1);
        }
        // The egg delivery is finished with 7, and 2000 experience is granted.
        Script.quest.setQuestFinished("egg_side2_104_2", 7);
        ScriptShadows.add_exp(2000L);
        ShopsManager.Instance.AddFreeItemCharge("saleen", 1u);
        if (Script.quest.getQuestHelperState("ch2freebuys") == 0)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 1);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 1)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 2);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 2)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 3);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 3)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 4);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 4)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 5);
        }
    }

    public static void SilkEndBad215_01()
    {
        // The bad-silk chain has only lines and a flag. It does not touch the cargo counter, the
        // free-buy counter or experience.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5586");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5587");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5588");
        }
        ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_02");
    }

    public static void SilkEndBad215_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5589");
        ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_03");
    }

    public static void SilkEndBad215_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5590");
        ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_04");
    }

    public static void SilkEndBad215_04()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5591");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // ch2salbadsilk is set to 2 here. The MainChoice gate for this topic checks only
        // special15, not this flag.
        Script.quest.setQuestHelperState("ch2salbadsilk", 2);
    }

    public static void SilkEndGood216_01()
    {
        // The good-silk hand-in starts with a per-hero player line. Its rewards come in
        // SilkEndGood216_03.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5592");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5593");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5594");
        }
        ScriptShadows.dialogue_add_question("#111", "SilkEndGood216_02");
    }

    public static void SilkEndGood216_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5595");
        ScriptShadows.dialogue_add_question("#111", "SilkEndGood216_03");
    }

    public static void SilkEndGood216_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5596");
        // The cargo counter is the same as in the other delivery endings. This ending counts
        // toward the four needed to reach CargoEnd28_01, and the bad-silk ending does not.
        if (Script.quest.getQuestState("cargo_side2_104") == 3)
        {
            Script.quest.setQuestState("cargo_side2_104", 4);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 4)
        {
            Script.quest.setQuestState("cargo_side2_104", 5);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 5)
        {
            Script.quest.setQuestState("cargo_side2_104", 6);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 6)
        {
            ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
        }
        // The bolts are removed without a check, because the MainChoice gate required them to be
        // held. The silk delivery is then finished with 5 for 1500 experience.
        ScriptShadows.remove_item("special_silkbolts", 1);
        Script.quest.setQuestFinished("silk_side2_104_3", 5);
        ScriptShadows.add_exp(1500L);
        ShopsManager.Instance.AddFreeItemCharge("saleen", 1u);
        // ch2freebuys moves up by one, and a value of 5 or more is left as it is.
        if (Script.quest.getQuestHelperState("ch2freebuys") == 0)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 1);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 1)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 2);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 2)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 3);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 3)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 4);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 4)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 5);
        }
    }

    public static void SupplyEnd217_01()
    {
        // The supply hand-in starts with a per-hero player line. Its rewards come in
        // SupplyEnd217_03.
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5597");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#5598");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#5599");
        }
        ScriptShadows.dialogue_add_question("#111", "SupplyEnd217_02");
    }

    public static void SupplyEnd217_02()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5600");
        ScriptShadows.dialogue_add_question("#111", "SupplyEnd217_03");
    }

    public static void SupplyEnd217_03()
    {
        ScriptShadows.follow_actor("ch2_o_saleen");
        ScriptShadows.dialogue_init("#100051", "#5601");
        // The cargo counter advances from 3 to 6 as in the other endings. If supply is the last
        // delivery handed in, it finds 6 and leads on to CargoEnd28_01.
        if (Script.quest.getQuestState("cargo_side2_104") == 3)
        {
            Script.quest.setQuestState("cargo_side2_104", 4);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 4)
        {
            Script.quest.setQuestState("cargo_side2_104", 5);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 5)
        {
            Script.quest.setQuestState("cargo_side2_104", 6);
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else if (Script.quest.getQuestState("cargo_side2_104") == 6)
        {
            ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
        }
        // The manifest is removed without a check, because its presence was part of the MainChoice
        // gate. The supply delivery is finished with 5, and 2000 experience is granted.
        ScriptShadows.remove_item("special_manifest", 1);
        Script.quest.setQuestFinished("supply_side2_104_4", 5);
        ScriptShadows.add_exp(2000L);
        ShopsManager.Instance.AddFreeItemCharge("saleen", 1u);
        // This is the last copy of the free-buy increment. A change to the counter rule has to be
        // made in all four delivery endings.
        if (Script.quest.getQuestHelperState("ch2freebuys") == 0)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 1);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 1)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 2);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 2)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 3);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 3)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 4);
        }
        else if (Script.quest.getQuestHelperState("ch2freebuys") == 4)
        {
            Script.quest.setQuestHelperState("ch2freebuys", 5);
        }
    }

    public static void Shop()
    {
        // The dialogue is closed first, then the merchant shop opens on the saleen stock tied to
        // the actor.
        Script.dialogue.endDialogue(true);
        Script.shop.startShop(Item.ShopTypeMask.merchant, "saleen", "ch2_o_saleen");
    }

    public static void Junk()
    {
        // The junk is sold for the same shop id whose sell value MainChoice showed in the Junk
        // label, and the dialogue is then closed.
        Script.shop.sellJunkItems("saleen");
        Script.dialogue.endDialogue(true);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
