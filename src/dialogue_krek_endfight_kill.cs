/// <summary>
/// Uses the same step pattern as dialogue_krek_endfight_free, with its own text keys. Each method
/// shows one line and offers one option that names the next method by string, and End closes the
/// dialogue. KrekFightKill_05 sets main3_12 to 2 but, unlike the free variant, does not touch the
/// angrykrek helper state.
/// </summary>
public class dialogue_krek_endfight_kill
{
    public dialogue_krek_endfight_kill()
    {
    }

    public static void Start()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init(@"#100087", @"#1020");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightKill_02");
    }
    public static void KrekFightKill_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#1021");
        ScriptShadows.dialogue_add_question(@"#111", "KrekFightKill_03");
    }
    public static void KrekFightKill_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init(@"#100087", @"#1022");
        ScriptShadows.dialogue_add_question(@"#111", "End");
        Script.quest.setQuestState("main3_12", 2);
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
