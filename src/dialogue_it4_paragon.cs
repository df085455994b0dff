/// <summary>
/// Plays a five-page linear conversation. Each page calls follow_player and offers only the "#111"
/// option naming the next method, ending at End.
/// </summary>
public static class dialogue_it4_paragon {
    public static void Start() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13704");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13705");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13706");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13707");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    /// <summary>
    /// End just closes the dialogue; it sets no quest state.
    /// </summary>
    public static void End() {
        Script.dialogue.endDialogue(true);
    }
}
