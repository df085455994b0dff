/// <summary>
/// Runs a branching conversation with Gorgog, one step method per line of talk. Start picks the
/// duel branch when quest "main5_4Y" is above 1, and otherwise the fight branch. In the fight
/// branch, whether "falon_meta" is learned picks the opening and the length of the chain. Each step
/// calls follow_actor or follow_player, calls dialogue_init, and queues the next step by passing
/// that method's name as a string, so renaming a step means updating that string. The fight chain
/// ends in EndFight and the duel chain in EndDuel, which set quest states and turn saving off.
/// </summary>
public class dialogue_gorgog {
	public static void Start() {
		// The duel check comes before the falon_meta check, so when this state is 2 or more the
		// duel branch plays even if falon_meta is learned.
		if (Script.quest.getQuestState("main5_4Y") > 1) {
			ScriptShadows.follow_actor("ch5_gorgog");
			ScriptShadows.dialogue_init("#100083","#12327");
			ScriptShadows.dialogue_add_question("#111","Duel01");
		}else {
			// Both fight openings lead to Fight01; only the arguments to follow and dialogue_init
			// differ.
			if (ScriptShadows.is_learned_player("falon_meta")) {
				ScriptShadows.follow_actor("ch5_gorgog");
				ScriptShadows.dialogue_init("#100083","#12323");
			}else {
				ScriptShadows.follow_player();
				ScriptShadows.dialogue_init("#100057","#12320");
			}
			ScriptShadows.dialogue_add_question("#111","Fight01");
		}
	}
	
	public static void Fight01() {
		if (ScriptShadows.is_learned_player("falon_meta")) {
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100058","#12324");
		}else {
			ScriptShadows.follow_actor("ch5_gorgog");
			ScriptShadows.dialogue_init("#100083","#12321");
		}
		ScriptShadows.dialogue_add_question("#111","Fight02");
	}
	
	public static void Fight02() {
		// With falon_meta learned the chain is Fight01, Fight02, Fight03, EndFight. Without it, it
		// is Fight01, Fight02, EndFight.
		if (ScriptShadows.is_learned_player("falon_meta")) {
			ScriptShadows.follow_actor("ch5_gorgog");
			ScriptShadows.dialogue_init("#100083","#12325");
			ScriptShadows.dialogue_add_question("#111","Fight03");
		}else {
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100057","#12322");
			ScriptShadows.dialogue_add_question("#111","EndFight");
		}
	}
	
	public static void Fight03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12326");
		ScriptShadows.dialogue_add_question("#111","EndFight");
	}
	
	public static void Duel01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12328");
		ScriptShadows.dialogue_add_question("#111","Duel02");
	}
	
	public static void Duel02() {
		ScriptShadows.follow_actor("ch5_gorgog");
		ScriptShadows.dialogue_init("#100083","#12329");
		// There are two choices here, and both reach Duel03; the second takes one extra step
		// through DuelNoVassals02.
		ScriptShadows.dialogue_add_question("#201002","DuelAgreed01");
		ScriptShadows.dialogue_add_question("#201003","DuelNoVassals01");
	}
	
	public static void DuelAgreed01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12968");
		ScriptShadows.dialogue_add_question("#111","Duel03");
	}
	
	public static void DuelNoVassals01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12969");
		ScriptShadows.dialogue_add_question("#111","DuelNoVassals02");
	}
	
	public static void DuelNoVassals02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12970");
		ScriptShadows.dialogue_add_question("#111","Duel03");
	}

	public static void Duel03() {
		ScriptShadows.follow_actor("ch5_gorgog");
		ScriptShadows.dialogue_init("#100083","#12330");
		ScriptShadows.dialogue_add_question("#111","Duel04");
	}

	public static void Duel04() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12971");
		ScriptShadows.dialogue_add_question("#111","EndDuel");
	}

	public static void EndFight() {
		Script.dialogue.endDialogue(true);
		
		// This repeats the falon_meta test from the fight steps, so the quest set here is the one
		// for the branch that just played.
		if (ScriptShadows.is_learned_player("falon_meta")) {
			Script.quest.setQuestState("main5_3Y",4);
			Script.quest.setQuestActive("main5_3Y", true);
		}else {
			Script.quest.setQuestState("main5_3X",4);
			Script.quest.setQuestActive("main5_3X", true);
		}
		ScriptShadows.disable_save();
	}

	public static void EndDuel() {
		Script.dialogue.endDialogue(true);
		
		Script.quest.setQuestState("main5_4Y",4);
		Script.quest.setQuestActive("main5_4Y", true);
		MusicPlayer.Play("bossfight_gorgog");
		ScriptShadows.disable_save();
		// Saving stays off and actor switching stays locked until dialogue_gorgog_death.End turns
		// them back on.
		Game.canSwitchActors = false;
	}
}
