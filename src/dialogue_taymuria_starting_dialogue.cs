/// <summary>
/// Runs a starting conversation in which each step passes the next method as a delegate to
/// dialogue_init_add_question rather than by name. Start through Start03 are fixed. Start04 through
/// Start06 pick their lines by the first enabled player, checked as Kalig, then eria, then archer.
/// Kalig goes from Start05 straight to End, while eria and archer get one more line in Start06. End
/// sets main3_5 to 2.
/// </summary>
public class dialogue_taymuria_starting_dialogue
{
    public static void Start ()
	{
		ScriptShadows.follow_player();
        // Passing Start01 as a method group lets the compiler check the link, unlike the string
        // step names used in the other dialogue classes here.
        ScriptShadows.dialogue_init_add_question("#100049", "#11051", "#111", Start01);
    }
	public static void Start01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#11052", "#111", Start02);
    }
	public static void Start02 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#11053", "#111", Start03);
    }
	public static void Start03 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#11054", "#111", Start04);
    }
	public static void Start04 ()
	{
		if (ScriptShadows.is_enabled_player("Kalig")) ScriptShadows.dialogue_init_add_question("#100027", "#11028", "#111", Start05);
		else if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.dialogue_init_add_question("#100001", "#10995", "#111", Start05);
		else if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.dialogue_init_add_question("#100022", "#10992", "#111", Start05);
    }
	public static void Start05 ()
	{
		// Only the Kalig branch ends here; the eria and archer branches continue to Start06.
		if (ScriptShadows.is_enabled_player("Kalig")) ScriptShadows.dialogue_init_add_question("#100027", "#11029", "#111", End);
		else if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.dialogue_init_add_question("#100001", "#10996", "#111", Start06);
		else if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.dialogue_init_add_question("#100022", "#10993", "#111", Start06);
    }
	public static void Start06 ()
	{
		// Start06 has no Kalig branch because Start05 already sends Kalig to End.
		if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.dialogue_init_add_question("#100001", "#10997", "#111", End);
		else if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.dialogue_init_add_question("#100022", "#10994", "#111", End);
    }
    public static void End ()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_5", 2);
    }
}
