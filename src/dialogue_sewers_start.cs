/// <summary>
/// Runs a short monologue whose path depends on darius_meta. Start chooses either the Darius chain,
/// with two more steps, or the Falon chain, with three, and both end at End. End repeats the
/// darius_meta check to set state 2 on main4_12X or main4_12Y.
/// </summary>
public static class dialogue_sewers_start {

    public static void Start()
    {
        ScriptShadows.follow_player();
        // The quest that End sets matches the chain played here only if darius_meta does not
        // change during the dialogue, since End checks it again.
        if (ScriptShadows.is_learned_player("darius_meta"))
        {
            ScriptShadows.dialogue_init("#100057", "#12693");
            ScriptShadows.dialogue_add_question("#111", "StartDarius01");
        }
        else
        {
            ScriptShadows.dialogue_init("#100058", "#12696");
            ScriptShadows.dialogue_add_question("#111", "StartFalon01");
        }
    }

    public static void StartDarius01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12694");
        ScriptShadows.dialogue_add_question("#111", "StartDarius02");
    }

    public static void StartDarius02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#12695");
        // The last step of each chain offers question #21001 instead of #111, and it leads to End.
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void StartFalon01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12697");
        ScriptShadows.dialogue_add_question("#111", "StartFalon02");
    }

    public static void StartFalon02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#12698");
        ScriptShadows.dialogue_add_question("#111", "StartFalon03");
    }

    public static void StartFalon03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#12699");
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        if (ScriptShadows.is_learned_player("darius_meta"))
            Script.quest.setQuestState("main4_12X", 2);
        else
            Script.quest.setQuestState("main4_12Y", 2);
    }

}
