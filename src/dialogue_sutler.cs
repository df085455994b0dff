/// <summary>
/// Drives talks with the sutler merchant. The first visit plays a short intro, later visits open
/// with one of three random greetings, and every path ends with choices to buy, sell junk or leave.
/// The intro runs only while the helper state ch5sutlerintro equals 1, and Start sets it to 2 at
/// once so later visits take the random greeting. Shop picks its stock by chapter, Junk sells
/// through the shop, and End shows one of three random parting popups.
/// </summary>
public class dialogue_sutler {
    public static void Start() {
        if (Script.quest.getQuestHelperState("ch5sutlerintro") == 1) {
            ScriptShadows.follow_actor("ch5_sutler");
            ScriptShadows.dialogue_init("#100082", "#12300");
            ScriptShadows.dialogue_add_question("#111", "Intro02");
            // The state is set before the player answers, so the intro counts as played even if
            // the later steps are never reached.
            Script.quest.setQuestHelperState("ch5sutlerintro", 2);
        }
        else {
            ScriptShadows.follow_actor("ch5_sutler");
            // Unity's integer Range excludes the upper bound, so a is 1, 2 or 3 and exactly one
            // greeting is chosen.
            int a = UnityEngine.Random.Range(1, 4);
            if (a == 1)
            {
				ScriptShadows.dialogue_init("#100082", "#12304");
            }
            if (a == 2)
            {
				ScriptShadows.dialogue_init("#100082", "#12305");
            }
            if (a == 3)
            {
				ScriptShadows.dialogue_init("#100082", "#12306");
            }

            ScriptShadows.dialogue_add_question("#3916", "Shop");
            // Game.player is tested as a Unity object first, so the junk option is skipped when
            // there is no player. The label appends the text for id 2129 and the sell value in
            // parentheses; a value of 120 ends the label with ": 120)".
            if (Game.player && Game.player.HasJunkItems()) {
                Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("bok_sutler").ToString()), false);
            }
			ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    public static void Intro02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#12301");
        ScriptShadows.dialogue_add_question("#111", "Intro03");
    }

	public static void Intro03() {
        ScriptShadows.follow_actor("ch5_sutler");
        ScriptShadows.dialogue_init("#100082", "#12302");
        // Before main5_2X reaches state 6, the intro continues to Intro04; from state 6 on, the
        // shop choices appear here directly.
        if (Script.quest.getQuestState("main5_2X") < 6)
        {
            ScriptShadows.dialogue_add_question("#111", "Intro04");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#3916", "Shop");
            if (Game.player && Game.player.HasJunkItems()) {
                Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("bok_sutler").ToString()), false);
            }
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
	}

	public static void Intro04() {
        ScriptShadows.follow_actor("ch5_sutler");
        ScriptShadows.dialogue_init("#100082", "#12303");
        ScriptShadows.dialogue_add_question("#3916", "Shop");
        if (Game.player && Game.player.HasJunkItems()) {
            Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("bok_sutler").ToString()), false);
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void Shop() {
		Script.dialogue.endDialogue(true);
        // The ch6 stock is used only when currentchapter equals 6. Every other chapter uses
        // bok_sutler, which the junk sale and its shown value also use.
        Script.shop.startShop(Item.ShopTypeMask.merchant, (Script.quest.getQuestHelperState("currentchapter") == 6 ? "bok_sutler_ch6" : "bok_sutler"), "ch5_sutler");
    }
	
	public static void Junk() {
        Script.shop.sellJunkItems("bok_sutler");
        Script.dialogue.endDialogue(true);
    }

    public static void End() {
		Script.dialogue.endDialogue(true);
		// As in Start, a is 1 to 3, so one of three parting popups shows over the sutler for 2
		// seconds after the dialogue ends.
		int a = UnityEngine.Random.Range(1, 4);
        if (a == 1)
        {
            ScriptShadows.add_actor_popup("ch5_sutler", "#12307", 2f);
        }
        if (a == 2)
        {
            ScriptShadows.add_actor_popup("ch5_sutler", "#12308", 2f);
        }
        if (a == 3)
        {
            ScriptShadows.add_actor_popup("ch5_sutler", "#12309", 2f);
        }
	}
}
