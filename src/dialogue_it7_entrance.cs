/// <summary>
/// Runs a branching entrance dialogue whose nodes name the next method as a string for
/// dialogue_add_question. evia_meta picks the Evia or the Other branch, Other02 picks its line by
/// kalig_meta, and both branches end in End.
/// </summary>
public class dialogue_it7_entrance {
	
    
    public static void Start() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init("#100001", "#13200");
            ScriptShadows.dialogue_add_question("#111", "Evia01");
        }
        else {
            ScriptShadows.dialogue_init("#100043", "#13203");
            ScriptShadows.dialogue_add_question("#111", "Other01");
        }
    }
    
    public static void Evia01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#13201");
        ScriptShadows.dialogue_add_question("#111", "Evia02");
    }
    
    public static void Evia02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13202");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    
    public static void Other01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#13205");
        ScriptShadows.dialogue_add_question("#111", "Other02");
    }
    
    public static void Other02() {
        ScriptShadows.follow_player();
        // Only this node checks kalig_meta, and the Evia branch never reaches it.
        if (ScriptShadows.is_learned_player("kalig_meta")) {
            ScriptShadows.dialogue_init("#100027", "#13206");
        }
        else {
            ScriptShadows.dialogue_init("#100022", "#13207");
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    
    public static void End() {
        Script.dialogue.endDialogue(true);
        // As in the other entrance dialogues, only states below 4 change: to 4 with
        // special_bonekey1, otherwise to 3. So state 3 with the key rises to 4, and state 6 stays
        // 6.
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
