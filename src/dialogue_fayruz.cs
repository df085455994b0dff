/// <summary>
/// Runs the merchant Fayruz: a menu built from quest flags, four short topic chains, a shop, a junk
/// sale and a delayed farewell popup. Start shows either the one-time intro greeting or one of
/// three random greetings. It then adds each topic only when that topic's helper flag is 1 and a
/// matching quest condition holds, followed by Shop, an optional Junk entry and End. Each topic
/// chain ends by returning to Start and setting its helper flag to 2, so that topic drops out of
/// the rebuilt menu. Some chains also write values that unlock or advance others.
/// </summary>
public class dialogue_fayruz
{
	public static void Start()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		if (Script.quest.getQuestHelperState("dialogue_fayruz_intro") == 1) {
			ScriptShadows.follow_actor("merch_fayruz");
			ScriptShadows.dialogue_init("#100063", "#6758");
			// Topic gates: bodies needs ishkai_side1_109 at 4, Thole Sura needs ch1tholesura at 2,
			// Fay Sura needs the quest at 6 and Kench needs ch1kench at 2. The else branch repeats
			// this list, so change both.
			if (Script.quest.getQuestHelperState("ch1_fayruz_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4) {
				ScriptShadows.dialogue_add_question("#4121", "FayBodies01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2) {
				ScriptShadows.dialogue_add_question("#4122", "FayTholeSura01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 6) {
				ScriptShadows.dialogue_add_question("#6857", "FayFaySura01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2) {
				ScriptShadows.dialogue_add_question("#6858", "FayKench01");
			}
			ScriptShadows.dialogue_add_question("#3916", "Shop");
			// Game.player is tested before HasJunkItems is called on it. The appended suffix wraps
			// text 2129 and the sell value reported for "fayruz" in parentheses; a value of 35
			// gives " (<text 2129>: 35)".
			if (Game.player && Game.player.HasJunkItems()) {
				Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("fayruz").ToString() + ")", false);
			}
			ScriptShadows.dialogue_add_question("#21001", "End");
			// Set after the menu is built, so the intro greeting shows once and later visits take
			// the random branch.
			Script.quest.setQuestHelperState("dialogue_fayruz_intro", 2);
		} else {
			ScriptShadows.follow_actor("merch_fayruz");
			// The three ifs map 1, 2 and 3 to one greeting each.
			int greetingIndex = ScriptShadows.random(1, 3);
			if (greetingIndex == 1) {
				ScriptShadows.dialogue_init("#100063", "#6759");
			}
			if (greetingIndex == 2) {
				ScriptShadows.dialogue_init("#100063", "#6760");
			}
			if (greetingIndex == 3) {
				ScriptShadows.dialogue_init("#100063", "#6761");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4) {
				ScriptShadows.dialogue_add_question("#4121", "FayBodies01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2) {
				ScriptShadows.dialogue_add_question("#4122", "FayTholeSura01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 6) {
				ScriptShadows.dialogue_add_question("#6857", "FayFaySura01");
			}
			if (Script.quest.getQuestHelperState("ch1_fayruz_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2) {
				ScriptShadows.dialogue_add_question("#6858", "FayKench01");
			}
			ScriptShadows.dialogue_add_question("#3916", "Shop");
			if (Game.player && Game.player.HasJunkItems()) {
				Script.dialogue.addDialogueQuestion(204447, "Junk", " (" + GFLanguageManager.GetText(2129) + ": " + Script.shop.getJunkItemsSellValue("fayruz").ToString() + ")", false);
			}
			ScriptShadows.dialogue_add_question("#21001", "End");
		}
	}

	public static void FayBodies01()
	{
		ScriptShadows.follow_player();
		// The player's line depends on the character: Kalig, eria or archer, each with its own
		// speaker id. If none matches, no dialogue_init runs before the answer is added; the other
		// player steps here use the same pattern.
		if (ScriptShadows.is_player("Kalig")) {
			ScriptShadows.dialogue_init("#100027", "#6773");
		}
		if (ScriptShadows.is_player("eria")) {
			ScriptShadows.dialogue_init("#100001", "#6774");
		}
		if (ScriptShadows.is_player("archer")) {
			ScriptShadows.dialogue_init("#100022", "#6775");
		}
		ScriptShadows.dialogue_add_question("#111", "FayBodies02");
	}

	public static void FayBodies02()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6831");
		// Answering returns to Start, which rebuilds the menu; by then the flag set below has
		// already hidden this topic.
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_fayruz_bodies", 2);
	}

	public static void FayTholeSura01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")) {
			ScriptShadows.dialogue_init("#100027", "#4197");
		}
		if (ScriptShadows.is_player("eria")) {
			ScriptShadows.dialogue_init("#100001", "#4198");
		}
		if (ScriptShadows.is_player("archer")) {
			ScriptShadows.dialogue_init("#100022", "#4199");
		}
		ScriptShadows.dialogue_add_question("#111", "FayTholeSura02");
	}

	public static void FayTholeSura02()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6832");
		ScriptShadows.dialogue_add_question("#111", "FayTholeSura03");
	}

	public static void FayTholeSura03()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")) {
			ScriptShadows.dialogue_init("#100027", "#6833");
		}
		if (ScriptShadows.is_player("eria")) {
			ScriptShadows.dialogue_init("#100001", "#6834");
		}
		if (ScriptShadows.is_player("archer")) {
			ScriptShadows.dialogue_init("#100022", "#6835");
		}
		ScriptShadows.dialogue_add_question("#111", "FayTholeSura04");
	}

	public static void FayTholeSura04()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6836");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_fayruz_tholesura", 2);
		Script.quest.setQuestHelperState("ch1fayruzsura", 2);
		// ishkai_side1_109 moves to 5 only when ch1wanionsura is already 2; otherwise only the two
		// Fayruz flags change.
		if (Script.quest.getQuestHelperState("ch1wanionsura") == 2) {
			Script.quest.setQuestState("ishkai_side1_109", 5);
		}
	}

	public static void FayFaySura01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")) {
			ScriptShadows.dialogue_init("#100027", "#6837");
		}
		if (ScriptShadows.is_player("eria")) {
			ScriptShadows.dialogue_init("#100001", "#6838");
		}
		if (ScriptShadows.is_player("archer")) {
			ScriptShadows.dialogue_init("#100022", "#6839");
		}
		ScriptShadows.dialogue_add_question("#111", "FayFaySura02");
	}

	public static void FayFaySura02()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6840");
		ScriptShadows.dialogue_add_question("#111", "FayFaySura03");
	}

	public static void FayFaySura03()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6841");
		ScriptShadows.dialogue_add_question("#111", "FayFaySura04");
	}

	public static void FayFaySura04()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6842");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_fayruz_faysura", 2);
		// Setting ch1kench to 2 meets the Kench gate in Start, so the menu rebuilt on return
		// offers FayKench01 when ch1_fayruz_kench is 1.
		Script.quest.setQuestHelperState("ch1kench", 2);
	}

	public static void FayKench01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")) {
			ScriptShadows.dialogue_init("#100027", "#6843");
		}
		if (ScriptShadows.is_player("eria")) {
			ScriptShadows.dialogue_init("#100001", "#6844");
		}
		if (ScriptShadows.is_player("archer")) {
			ScriptShadows.dialogue_init("#100022", "#6845");
		}
		ScriptShadows.dialogue_add_question("#111", "FayKench02");
	}

	public static void FayKench02()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6846");
		ScriptShadows.dialogue_add_question("#111", "FayKench03");
	}

	public static void FayKench03()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6847");
		ScriptShadows.dialogue_add_question("#111", "FayKench04");
	}

	public static void FayKench04()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6848");
		ScriptShadows.dialogue_add_question("#111", "FayKench05");
	}

	public static void FayKench05()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6849");
		ScriptShadows.dialogue_add_question("#111", "FayKench06");
	}

	public static void FayKench06()
	{
		ScriptShadows.follow_actor("merch_fayruz");
		ScriptShadows.dialogue_init("#100063", "#6850");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_fayruz_kench", 2);
		// Moves ishkai_side1_109 to 7, a value that none of the topic gates tests for (they check
		// 4 and 6).
		Script.quest.setQuestState("ishkai_side1_109", 7);
	}

	public static void Shop()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.start_shop("fayruz", "merch_fayruz");
	}

	public static void Junk()
	{
		// Sells first, then closes; neither Shop nor Junk schedules the farewell popup that End
		// does.
		Script.shop.sellJunkItems("fayruz");
		Script.dialogue.endDialogue(true);
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// wait takes the class and method as strings, so renaming this class or fayruz_close02
		// needs this call updated; it fires one second after the dialogue closes.
		ScriptShadows.wait(1f, "dialogue_fayruz", "fayruz_close02");
	}

	public static void fayruz_close02()
	{
		// Same 1-to-3 mapping as the greetings; the chosen farewell shows above merch_fayruz with
		// a duration of 2f.
		int farewellIndex = ScriptShadows.random(1, 3);
		if (farewellIndex == 1) {
			ScriptShadows.add_actor_popup("merch_fayruz", "#6762", 2f);
		}
		if (farewellIndex == 2) {
			ScriptShadows.add_actor_popup("merch_fayruz", "#6763", 2f);
		}
		if (farewellIndex == 3) {
			ScriptShadows.add_actor_popup("merch_fayruz", "#6764", 2f);
		}
	}
}
