/// <summary>
/// Shows twelve lines in a fixed order, one per step from Start through Main12, with each step
/// registering the next method by name through dialogue_add_question. Main12 also advances quest
/// main1_5B, and End closes the dialogue and autosaves.
/// </summary>
public class dialogue_evia_sarcophagusII {
    public dialogue_evia_sarcophagusII() {
    }
    public static void Start() {
        // The follow target is set once, to it_hrobka, and no later step changes it.
        ScriptShadows.follow_actor("it_hrobka");
        ScriptShadows.dialogue_init("#100001", "#10750");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }
    public static void Main02() {
        ScriptShadows.dialogue_init("#100001", "#10751");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }
    public static void Main03() {
        ScriptShadows.dialogue_init("#100001", "#10752");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }
    public static void Main04() {
        ScriptShadows.dialogue_init("#100001", "#10753");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }
    public static void Main05() {
        ScriptShadows.dialogue_init("#100001", "#10754");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }
    public static void Main06() {
        ScriptShadows.dialogue_init("#100001", "#10755");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }
    public static void Main07() {
        ScriptShadows.dialogue_init("#100001", "#10756");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }
    public static void Main08() {
        ScriptShadows.dialogue_init("#100001", "#10757");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }
    public static void Main09() {
        ScriptShadows.dialogue_init("#100001", "#10758");
        ScriptShadows.dialogue_add_question("#111", "Main10");
    }
    public static void Main10() {
        ScriptShadows.dialogue_init("#100001", "#10759");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }
    public static void Main11() {
        ScriptShadows.dialogue_init("#100001", "#10760");
        ScriptShadows.dialogue_add_question("#111", "Main12");
    }
    public static void Main12() {
        ScriptShadows.dialogue_init("#100001", "#10761");
        ScriptShadows.dialogue_add_question("#111", "End");
        // Only ever raises main1_5B: a state of 4 becomes 6, while a state of 8 stays 8, so
        // replaying this scene cannot move the quest back. The change happens when this last line
        // is shown, before End runs.
        if (Script.quest.getQuestState("main1_5B") < 6) {
            Script.quest.setQuestState("main1_5B", 6);
        }
    }
    public static void End() {
        Script.dialogue.endDialogue(true);
        // The autosave runs after endDialogue, so it is taken once the conversation is closed.
        ScriptShadows.autosave(false);
    }
}
