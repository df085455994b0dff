/// <summary>
/// Runs a fixed chain of dialogue steps. Each method points the camera follow at the player, shows
/// one line with dialogue_init (a speaker id and a text id), then adds a single "#111" option. That
/// option's second argument names the next method in this class, so the chain runs Start, Start01,
/// Main01 through Main08, then End. Main01, Main05 and Main07 pick the speaker and line from the
/// player checks, and End closes the dialogue and sets quest main4_4 to state 2 and marks it
/// active.
/// </summary>
public static class dialogue_fallen_lowkyaenter
{
    public static void Start()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11585");
        ScriptShadows.dialogue_add_question("#111", "Start01");
    }

    public static void Start01()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11586");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01()
    {
        ScriptShadows.follow_player();

        // Kalig is tested before eria and archer, so if several are enabled the first match
        // speaks. If none of the three is enabled, dialogue_init is not called here, yet the
        // option to Main02 is still added. Main05 and Main07 repeat this pattern with their own
        // text ids.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#11587");
        }
        else if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#11588");
        }
        else if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#11589");
        }

        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11590");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11591");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    public static void Main04()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11592");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }

    public static void Main05()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#11593");
        }
        else if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#11594");
        }
        else if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#11595");
        }

        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    public static void Main06()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11596");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    public static void Main07()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#11597");
        }
        else if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#11598");
        }
        else if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#11599");
        }

        ScriptShadows.dialogue_add_question("#111", "Main08");
    }

    public static void Main08()
    {
        ScriptShadows.follow_player();

        // Main08 holds the last line; its option leads to End, which closes the dialogue instead
        // of showing another line.
        ScriptShadows.dialogue_init("#100043", "#11641");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);

        Script.quest.setQuestState("main4_4", 2);
        Script.quest.setQuestActive("main4_4", true);
    }
}
