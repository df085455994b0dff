/// <summary>
/// Plays a linear scene whose second line depends on which player character is enabled and whose
/// continuation depends on which character has been learned. Reaching Start02 sets main4_4 to 7 and
/// ch4pentanera to 2 whichever branch follows. The darius branch is checked first, and the falon
/// branch re-tests archer at each step to pick between two sets of lines.
/// </summary>
public class dialogue_kyallisar_pentaarrive
{
	public static void Start()  //ПЕНТА ПРИШЛА
	{
		ScriptShadows.follow_player();
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#12650");
		ScriptShadows.dialogue_add_question("#111", "Start01");
	}
	public static void Start01() 
	{
		// Checked in order Kalig, eria, archer; the first enabled one decides the line, e.g. with
		// both eria and archer enabled the eria line is used.
		if (ScriptShadows.is_enabled_player("Kalig")) { ScriptShadows.dialogue_init("#100027", "#12651"); }
		else if (ScriptShadows.is_enabled_player("eria")) { ScriptShadows.dialogue_init("#100001", "#12652"); }
		else if (ScriptShadows.is_enabled_player("archer")) { ScriptShadows.dialogue_init("#100022", "#12653"); }
								
		ScriptShadows.dialogue_add_question("#111", "Start02");
	}
	public static void Start02() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#12654");

		// E.g. with both darius and falon learned, only Darius_01 is offered.
		if (ScriptShadows.is_learned_player("darius"))
			{ ScriptShadows.dialogue_add_question("#111", "Darius_01"); }
		else if (ScriptShadows.is_learned_player("falon"))
			{ ScriptShadows.dialogue_add_question("#111", "Falon_01"); }

		Script.quest.setQuestState("main4_4", 7);
		Script.quest.setQuestHelperState("ch4pentanera", 2);
	}
	public static void Darius_01() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#12635");
		ScriptShadows.dialogue_add_question("#111", "Darius_02");
	}
	public static void Darius_02() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#12636");
		ScriptShadows.dialogue_add_question("#111", "Darius_03");
	}
	public static void Darius_03() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#12637");
		ScriptShadows.dialogue_add_question("#111", "Darius_04");
	}
	public static void Darius_04() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#12638");
		ScriptShadows.dialogue_add_question("#111", "Darius_05");
	}
	public static void Darius_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#12639");
		ScriptShadows.dialogue_add_question("#111", "Darius_06");
	}
	public static void Darius_06()
	{
		ScriptShadows.follow_player();
		// Two consecutive steps here use the same first argument, unlike the alternation earlier
		// in this branch.
		ScriptShadows.dialogue_init("#100057", "#12640");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
		
	public static void Falon_01() 
	{
		ScriptShadows.follow_player();

		// Each Falon step repeats this archer check, so all four steps pick the same variant as
		// long as the archer's enabled state does not change mid-dialogue.
		if (ScriptShadows.is_enabled_player("archer")) 
		 	{ ScriptShadows.dialogue_init("#100058", "#12641"); }
		else 
		 	{ ScriptShadows.dialogue_init("#100058", "#12645"); }
		 
		ScriptShadows.dialogue_add_question("#111", "Falon_02");
	}
	public static void Falon_02() 
	{
		ScriptShadows.follow_player();

		if (ScriptShadows.is_enabled_player("archer")) 
		 	{ ScriptShadows.dialogue_init("#100022", "#12642"); }
		else 
		 	{ ScriptShadows.dialogue_init("#100043", "#12646"); }

		ScriptShadows.dialogue_add_question("#111", "Falon_03");
	}
	public static void Falon_03() 
	{
		ScriptShadows.follow_player();

		if (ScriptShadows.is_enabled_player("archer")) 
		 	{ ScriptShadows.dialogue_init("#100058", "#12643"); }
		else 
		 	{ ScriptShadows.dialogue_init("#100058", "#12647"); }

		ScriptShadows.dialogue_add_question("#111", "Falon_04");
		
	}
	public static void Falon_04() 
	{
		ScriptShadows.follow_player();

		if (ScriptShadows.is_enabled_player("archer")) 
		 	{ ScriptShadows.dialogue_init("#100022", "#12644"); }
		else 
		 	{ ScriptShadows.dialogue_init("#100043", "#12648"); }

		ScriptShadows.dialogue_add_question("#111", "End");
	}
		


	public static void End()  //КОНЕЦ!!!
	{
		// Both branches finish here.
		Script.dialogue.endDialogue(true);
	}
}
