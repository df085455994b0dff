/// <summary>
/// Gives the chronicle rewards and plays a long linear conversation. Start grants an item, a quest
/// completion and experience, and Main01 adds a book. Each page from Start to Main16 offers only
/// the "#111" option, which names the next method. End closes the dialogue and advances quest
/// main4_3B. The class has an empty public constructor, but every step is a static method reached
/// through the option's method name.
/// </summary>
public class dialogue_it4_chronicle {
    public dialogue_it4_chronicle() {
    }

    public static void Start() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13708");
        ScriptShadows.dialogue_add_question("#111", "Main01");
        // These rewards are granted in Start, as the dialogue opens and before any page is
        // clicked: the paragon item, finishing main2_13B with 3, and 50000 experience.
        ScriptShadows.add_item("special_paragon", string.Empty, null, false);
        Script.quest.setQuestFinished("main2_13B", 3);
        ScriptShadows.add_exp(50000UL);
    }

    public static void Main01() {
        ScriptShadows.dialogue_init("#100001", "#13709");
        ScriptShadows.dialogue_add_question("#111", "Main02");
        // The chronicle book is added when Main01's page is shown.
        ScriptShadows.add_item("book_chronicle04", string.Empty, null, false);
    }

    public static void Main02() {
        ScriptShadows.dialogue_init("#100001", "#13710");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03() {
        ScriptShadows.dialogue_init("#100001", "#13711");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    public static void Main04() {
        ScriptShadows.dialogue_init("#100001", "#13712");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }

    public static void Main05() {
        ScriptShadows.dialogue_init("#100001", "#13713");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    public static void Main06() {
        ScriptShadows.dialogue_init("#100001", "#13714");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    public static void Main07() {
        ScriptShadows.dialogue_init("#100001", "#13715");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }

    public static void Main08() {
        ScriptShadows.dialogue_init("#100001", "#13716");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }

    public static void Main09() {
        ScriptShadows.dialogue_init("#100001", "#13717");
        ScriptShadows.dialogue_add_question("#111", "Main10");
    }

    public static void Main10() {
        ScriptShadows.dialogue_init("#100001", "#13718");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }

    public static void Main11() {
        ScriptShadows.dialogue_init("#100001", "#13719");
        ScriptShadows.dialogue_add_question("#111", "Main12");
    }

    public static void Main12() {
        ScriptShadows.dialogue_init("#100001", "#13720");
        ScriptShadows.dialogue_add_question("#111", "Main13");
    }

    public static void Main13() {
        ScriptShadows.dialogue_init("#100001", "#13721");
        ScriptShadows.dialogue_add_question("#111", "Main14");
    }

    public static void Main14() {
        // Only this page passes "#100043" as the first dialogue_init argument; every other page
        // uses "#100001".
        ScriptShadows.dialogue_init("#100043", "#13700");
        ScriptShadows.dialogue_add_question("#111", "Main15");
    }

    public static void Main15() {
        ScriptShadows.dialogue_init("#100001", "#13722");
        ScriptShadows.dialogue_add_question("#111", "Main16");
    }

    public static void Main16() {
        ScriptShadows.dialogue_init("#100001", "#13723");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End() {
        // Reaching End is what sets main4_3B to 2; leaving the chain earlier skips it.
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main4_3B", 2);
    }
}
