/// <summary>
/// Runs a straight chain of lines with no choices: Start, then RazorFeatherSupply_01 to _04, then
/// End. Only _01 branches: kalig_meta is checked first, then evia_meta, with a fallback when
/// neither is learned. End closes the dialogue, sets quest "main5_4X" to 4, and makes the travel
/// point interactable.
/// </summary>
public class dialogue_ic_overlook {
	public static void Start() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057","#13000");
		ScriptShadows.dialogue_add_question("#111","RazorFeatherSupply_01");
	}
	
	public static void RazorFeatherSupply_01() {
		ScriptShadows.follow_player();
		if ((ScriptShadows.is_learned_player("kalig_meta"))) {
			ScriptShadows.dialogue_init("#100027","#13001");
		}else if ((ScriptShadows.is_learned_player("evia_meta"))) {
			ScriptShadows.dialogue_init("#100001","#13002");
		}else {
			ScriptShadows.dialogue_init("#100022","#13003");
		}
		ScriptShadows.dialogue_add_question("#111","RazorFeatherSupply_02");
	}

	public static void RazorFeatherSupply_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049","#13004");
		ScriptShadows.dialogue_add_question("#111","RazorFeatherSupply_03");
	}

	public static void RazorFeatherSupply_03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057","#13005");
		ScriptShadows.dialogue_add_question("#111","RazorFeatherSupply_04");
	}

	public static void RazorFeatherSupply_04() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043","#13006");
		// This is the only question in this file whose first argument is not "#111".
		ScriptShadows.dialogue_add_question("#21001","End");
	}
	
	public static void End() {
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main5_4X",4);
		// The travel point becomes usable only once this dialogue has ended.
		Script.obj.makeInteractable("ch5_ic_travelpoint_rsc", true);
	}
}
