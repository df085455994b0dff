/// <summary>
/// Plays a three-step arrival talk and moves the main6_1 quest on. Start and Start01 each show one
/// line and pass the next method as a delegate. Start02 picks the last speaker: kalig_meta first,
/// then evia_meta, otherwise a third speaker. Every branch leads to End.
/// </summary>
public static class dialogue_nomadscampdes_arrive
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#61129", "#111", Start01);
    }
    public static void Start01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#61130", "#111", Start02);
    }
    public static void Start02()
    {
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100027", "#61131", "#21001", End);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#61132", "#21001", End);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#61133", "#21001", End);
        }
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // main6_1 is only ever raised to 3 here, never lowered; at 5 it stays 5.
        if (Script.quest.getQuestState("main6_1") < 3)
        {
            Script.quest.setQuestState("main6_1", 3);
        }
    }
}
