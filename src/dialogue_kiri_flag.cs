/// <summary>
/// Plays a short player-side conversation and records its outcome in quest state. The steps chain
/// through callbacks, and Start04 adds two extra lines only when falon_meta has been learned. End
/// sets the ch6flag helper state to 2 and raises main6_3C to 3.
/// </summary>
public static class dialogue_kiri_flag
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#605", "#111", Start01);
    }

    public static void Start01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#606", "#111", Start02);
    }

    public static void Start02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#607", "#111", Start03);
    }

    public static void Start03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#608", "#111", Start04);
    }

    public static void Start04()
    {
        // Without falon_meta the flow jumps straight to Start06 and skips Start05, so the
        // ch6deadson helper state is left unchanged.
        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init_add_question("#100058", "#609", "#111", Start05);
        }
        else
        {
            Start06();
        }
    }

    public static void Start05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#610", "#111", Start06);
        // This state is set as soon as Start05 runs, in the same call that queues line #610, not
        // when that line is answered.
        Script.quest.setQuestHelperState("ch6deadson", 2);
    }

    public static void Start06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#611", "#21001", End);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestHelperState("ch6flag", 2);

        // The check keeps the quest from moving backwards: a state of 5 stays 5, while states 0 to
        // 2 become 3.
        if (Script.quest.getQuestState("main6_3C") < 3)
        {
            Script.quest.setQuestState("main6_3C", 3);
        }
    }
}
