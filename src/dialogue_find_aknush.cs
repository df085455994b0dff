/// <summary>
/// Plays a four-line exchange with no choices, where Start and Hellgate03 pick their line by
/// falon_meta and Hellgate01 and Hellgate02 are fixed. End closes it, moves side5_105 to state 2,
/// which dialogue_aknush_hellgate later raises to 3, and re-enables saving.
/// </summary>
public class dialogue_find_aknush {

	public static void Start()
	{
		ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("falon_meta"))
            ScriptShadows.dialogue_init("#100058", "#21840");
        else
            ScriptShadows.dialogue_init("#100057", "#21839");
        ScriptShadows.dialogue_add_question("#111", "Hellgate01");
	}

    public static void Hellgate01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#21841");
        ScriptShadows.dialogue_add_question("#111", "Hellgate02");
    }

    public static void Hellgate02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#21842");
        ScriptShadows.dialogue_add_question("#111", "Hellgate03");
    }

    public static void Hellgate03()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("falon_meta"))
            ScriptShadows.dialogue_init("#100058", "#21844");
        else
            ScriptShadows.dialogue_init("#100057", "#21843");
        // Only this last step offers question #21001 instead of #111, and it leads to End.
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void End()
	{
		Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("side5_105", 2);
        ScriptShadows.enable_save();
    }
}
