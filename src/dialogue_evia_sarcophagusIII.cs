/// <summary>
/// Shows fifteen lines in a fixed order from Start through Main15, with each step registering the
/// next method of this class by name; End then closes the dialogue and autosaves. The first two
/// steps also give the player one item each, and the last step sets three quest values.
/// </summary>
public class dialogue_evia_sarcophagusIII {
    public dialogue_evia_sarcophagusIII() {
    }
    public static void Start() {
        ScriptShadows.follow_actor("it_hrobka");
        ScriptShadows.dialogue_init("#100001", "#10808");
        ScriptShadows.dialogue_add_question("#111", "Main02");
        // Items are added as the steps run, not at End: special_imperialrod comes with the first
        // line and book_chronicle03 with the second.
        ScriptShadows.add_item("special_imperialrod", "$", null, false);
    }
    public static void Main02() {
        ScriptShadows.dialogue_init("#100001", "#10809");
        ScriptShadows.dialogue_add_question("#111", "Main03");
        ScriptShadows.add_item("book_chronicle03", "$", null, false);
    }
    public static void Main03() {
        ScriptShadows.dialogue_init("#100001", "#10810");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }
    public static void Main04() {
        ScriptShadows.dialogue_init("#100001", "#10811");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }
    public static void Main05() {
        ScriptShadows.dialogue_init("#100001", "#10812");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }
    public static void Main06() {
        ScriptShadows.dialogue_init("#100001", "#10813");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }
    public static void Main07() {
        ScriptShadows.dialogue_init("#100001", "#10814");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }
    public static void Main08() {
        ScriptShadows.dialogue_init("#100001", "#10815");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }
    public static void Main09() {
        ScriptShadows.dialogue_init("#100001", "#10816");
        ScriptShadows.dialogue_add_question("#111", "Main10");
    }
    public static void Main10() {
        ScriptShadows.dialogue_init("#100001", "#10817");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }
    public static void Main11() {
        ScriptShadows.dialogue_init("#100001", "#10818");
        ScriptShadows.dialogue_add_question("#111", "Main12");
    }
    public static void Main12() {
        ScriptShadows.dialogue_init("#100001", "#10819");
        ScriptShadows.dialogue_add_question("#111", "Main13");
    }
    public static void Main13() {
        ScriptShadows.dialogue_init("#100001", "#10820");
        ScriptShadows.dialogue_add_question("#111", "Main14");
    }
    public static void Main14() {
        ScriptShadows.dialogue_init("#100001", "#10821");
        ScriptShadows.dialogue_add_question("#111", "Main15");
    }
    public static void Main15() {
        ScriptShadows.dialogue_init("#100001", "#10822");
        ScriptShadows.dialogue_add_question("#111", "End");
        // main1_5B is set to 11 with no check on its current value, unlike the guarded raise to 6
        // in dialogue_evia_sarcophagusII. The helper ch2timelessparagon and main2_13B are both set
        // to 2 in the same step, all before End runs.
        Script.quest.setQuestState("main1_5B", 11);
        Script.quest.setQuestHelperState("ch2timelessparagon", 2);
        Script.quest.setQuestState("main2_13B", 2);
    }
    public static void End() {
        Script.dialogue.endDialogue(true);
        ScriptShadows.autosave(false);
    }
}
