/// <summary>
/// Runs a short branching entrance dialogue. Each node calls dialogue_init and then
/// dialogue_add_question with the name of the next method as a string, so the chain moves on one
/// public static method per answer. Start picks the Evia or the Other branch by evia_meta, and
/// Other04 picks its line by kalig_meta. Both branches finish in End, which sets a quest helper
/// state and updates side5_101.
/// </summary>
public class dialogue_it5_entrance {
	
    
    public static void Start() {
        ScriptShadows.follow_player();
        // is_learned_player is checked only here for this branch. Evia01 and Evia02 never check it
        // again, so the branch stays fixed for the rest of the conversation.
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init("#100001", "#13100");
            ScriptShadows.dialogue_add_question("#111", "Evia01");
        }
        else {
            ScriptShadows.dialogue_init("#100043", "#13103");
            ScriptShadows.dialogue_add_question("#111", "Other01");
        }
    }
    
    public static void Evia01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13101");
        ScriptShadows.dialogue_add_question("#111", "Evia02");
    }
    
    public static void Evia02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13102");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    
    public static void Other01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#13104");
        ScriptShadows.dialogue_add_question("#111", "Other02");
    }
    
    public static void Other02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13105");
        ScriptShadows.dialogue_add_question("#111", "Other03");
    }
    
    public static void Other03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13106");
        ScriptShadows.dialogue_add_question("#111", "Other04");
    }
    
    public static void Other04() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("kalig_meta")) {
            ScriptShadows.dialogue_init("#100027", "#13107");
        }
        else {
            ScriptShadows.dialogue_init("#100022", "#13108");
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    
    public static void End() {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestHelperState("ch5_it5_found", 2);
        // Only states below 4 are changed, so the quest never moves backward. For example, state 2
        // with special_bonekey1 becomes 4, state 3 without it stays 3, and state 5 is left alone.
        if ((Script.quest.getQuestState("side5_101") < 4)) {
            if (ScriptShadows.has_item("special_bonekey1")) {
                Script.quest.setQuestState("side5_101", 4);
            }
            else {
                Script.quest.setQuestState("side5_101", 3);
            }
        }
    }
}
