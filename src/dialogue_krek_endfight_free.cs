/// <summary>
/// Plays a fixed five-step exchange with ch3_dur_krek. The first and last steps point the camera at
/// that actor, and the three steps between follow the player. Each step offers one option whose
/// string names the next method in this class, so renaming a method means changing that string. End
/// closes the dialogue.
/// </summary>
public class dialogue_krek_endfight_free
{
    public dialogue_krek_endfight_free()
    {
    }

    public static void Start()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init(@"#100087", @"#1015");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightFree_02");
    }
    public static void KrekFightFree_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#1016");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightFree_03");
    }
    public static void KrekFightFree_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#1017");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightFree_04");
    }
    public static void KrekFightFree_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#1018");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightFree_05");
    }
    public static void KrekFightFree_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init(@"#100087", @"#1019");
        ScriptShadows.dialogue_add_question(@"#111", "End");
        // Both quest writes happen as soon as this last line is shown, before the player picks
        // End.
        Script.quest.setQuestHelperState("angrykrek", 1);
        Script.quest.setQuestState("main3_12", 2);
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
