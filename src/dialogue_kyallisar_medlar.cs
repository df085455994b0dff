/// <summary>
/// Runs a branching conversation: Start sets one of three random greeting lines and offers up to
/// three topics gated by quest helper flags, plus an exit. Each step sets a line with dialogue_init
/// and adds options whose second argument names the method of this class to run next, so renaming a
/// step means updating every string that points to it. Each topic branch ends by setting its flag
/// to 2, which keeps Start from offering it again.
/// </summary>
public class dialogue_kyallisar_medlar
{
	public static void Start()  //МЕДЛАР
	{
		// Random.Range with int bounds excludes the maximum, so rannum is 1, 2 or 3 and exactly
		// one greeting line is set.
		int rannum = UnityEngine.Random.Range(1, 4);
		if (rannum == 1) { ScriptShadows.dialogue_init("#100107", "#21900"); }
		if (rannum == 2) { ScriptShadows.dialogue_init("#100107", "#21901"); }
		if (rannum == 3) { ScriptShadows.dialogue_init("#100107", "#21902"); }

		// A topic is listed only while its helper state is exactly 1; any other value, including
		// the 2 its branch sets on completion, hides it.
		if (Script.quest.getQuestHelperState("dial_medlar_scar") == 1)
			{ ScriptShadows.dialogue_add_question("#21903", "MedScar21_01"); }

		if (Script.quest.getQuestHelperState("dial_medlar_place") == 1)
			{ ScriptShadows.dialogue_add_question("#21904", "MedPlace22_01"); }

		// The staff topic also needs side4_101 at 2; MedStaff23_09 sets it to 3 and the flag to 2,
		// so after that branch both conditions fail.
		if (Script.quest.getQuestHelperState("dial_medlar_staff") == 1 && Script.quest.getQuestState("side4_101") == 2)
			{ ScriptShadows.dialogue_add_question("#21905", "MedStaff23_01"); }	

		// Added last so the exit follows whichever topics were listed.
		ScriptShadows.dialogue_add_question("#21001", "End"); //END

	}
	public static void MedScar21_01() //введение
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21906");
		ScriptShadows.dialogue_add_question("#111", "MedScar21_02");
	}
	public static void MedScar21_02() //введение
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21907");
		ScriptShadows.dialogue_add_question("#111", "MedScar21_03");
	}
	public static void MedScar21_03() //введение
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21908");
		ScriptShadows.dialogue_add_question("#111", "MedScar21_04");
	}
	public static void MedScar21_04() //введение
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21909");
		// Returning to Start lists the remaining topics; the flag set below keeps this one off
		// that list.
		ScriptShadows.dialogue_add_question("#111", "Start");

		Script.quest.setQuestHelperState("dial_medlar_scar", 2);
	}

	public static void MedPlace22_01() //введение 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21910");
		ScriptShadows.dialogue_add_question("#111", "MedPlace22_02");
	}
	public static void MedPlace22_02() 
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21911");
		ScriptShadows.dialogue_add_question("#111", "MedPlace22_03");
	}
	public static void MedPlace22_03()
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21912");
		ScriptShadows.dialogue_add_question("#111", "MedPlace22_04");
	}
	public static void MedPlace22_04()
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21913");
		ScriptShadows.dialogue_add_question("#111", "Start");

		Script.quest.setQuestHelperState("dial_medlar_place", 2);
	}

	public static void MedStaff23_01() //введение 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21914");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_02");
	}
	public static void MedStaff23_02() 
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21915");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_03");
	}
	public static void MedStaff23_03() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21916");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_04");
	}
	public static void MedStaff23_04() 
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21917");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_05");
	}
	public static void MedStaff23_05() 
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21918");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_06");
	}
	public static void MedStaff23_06() 
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21919");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_07");
	}
	public static void MedStaff23_07() 
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21920");
		ScriptShadows.dialogue_add_question("#111", "MedStaff23_08");
	}
	public static void MedStaff23_08()
	{
		ScriptShadows.follow_actor("ch4_medlar");
		ScriptShadows.dialogue_init("#100107", "#21921");
		// Instead of another line, this step hands off to the fade sequence.
		ScriptShadows.dialogue_add_question("#111", "FadeIn");
	}
	public static void FadeIn()
	{
		// Everything switched off in this method stays off through FadeOut and is switched back on
		// only in MedStaff23_09, which is reached through two wait calls naming this class and the
		// next method as strings.
		Script.dialogue.hideDialogue();
		ScriptShadows.fade_in(0.0f, 1.0f);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait(1.5f, "dialogue_kyallisar_medlar", "FadeOut");
	}
	public static void FadeOut() 
	{
		// The three actors are disabled between the two fades, before fade_out starts.
		ScriptShadows.disable_actor("ch4_medlar");
		ScriptShadows.disable_actor("archon_npc_1");
		ScriptShadows.disable_actor("archon_npc_2");
		ScriptShadows.fade_out(0.0f, 1.0f);
		// After a further 1.0 second the closing line runs, so the sequence spends 2.5 seconds in
		// waits in total.
		ScriptShadows.wait(1.0f, "dialogue_kyallisar_medlar", "MedStaff23_09");
	}
	public static void MedStaff23_09() 
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#21922");
		ScriptShadows.dialogue_add_question("#111", "End");

		// The staff branch's quest updates all happen here on its last step, after the fade, not
		// when the topic is first chosen.
		Script.quest.setQuestHelperState("dial_medlar_staff", 2);
		Script.quest.setQuestHelperState("ch4archongone", 2);
		Script.quest.setQuestState("side4_101", 3);
	}


	public static void End()  //КОНЕЦ!!!
	{
		// Reached from Start's exit option and from the end of the staff branch.
		Script.dialogue.endDialogue(true);
	}
}
