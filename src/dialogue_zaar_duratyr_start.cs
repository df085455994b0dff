/// <summary>
/// Plays a five-step intro as a chain of static methods, each setting up a line and an answer
/// naming the next step. End then sets main3_8 to 3.
/// </summary>
public class dialogue_zaar_duratyr_start
{
	public static void Start ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11553");
        ScriptShadows.dialogue_add_question("#111", "Intro02");
    }
	public static void Intro02 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11554");
        ScriptShadows.dialogue_add_question("#111", "Intro03");
    }
	public static void Intro03 ()
	{
		ScriptShadows.follow_player();
		// These are separate ifs rather than an else-if chain, so each enabled player among the
		// three calls dialogue_init in turn before the single answer is added.
		if (ScriptShadows.is_enabled_player("Kalig")) ScriptShadows.dialogue_init("#100027", "#11552");
		if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.dialogue_init("#100001", "#11551");
		if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.dialogue_init("#100022", "#11550");
        ScriptShadows.dialogue_add_question("#111", "Intro04");
    }
	public static void Intro04 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11555");
        ScriptShadows.dialogue_add_question("#111", "Intro05");
    }
	public static void Intro05 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11556");
        // The only answer here uses the key #21001 instead of #111 and leads to End.
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    public static void End ()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_8", 3);
    }
}
