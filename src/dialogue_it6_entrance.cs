/// <summary>
/// Plays a two-step entrance dialogue with dialogue_init_add_question, which takes the next step as
/// a delegate. It ends by raising a side5_101 state below 4 to 4 with special_bonekey1, or to 3
/// without it.
/// </summary>
public class dialogue_it6_entrance {
	
    
    public static void Start() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#13113", "#111", Start01);
    }
    
    public static void Start01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init_add_question("#100001", "#13114", "#21001", End);
        }
        else {
            ScriptShadows.dialogue_init_add_question("#100043", "#13115", "#21001", End);
        }
    }
    
    public static void End() {
        Script.dialogue.endDialogue(true);
        // States of 4 or more stay unchanged.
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
