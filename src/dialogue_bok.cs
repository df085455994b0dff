/*
 * Runs the sutler ch5_bok: a one-time introduction, then a menu to open the shop, sell junk or
 * leave. Start reads the ch5bokintro helper state. At 1 it plays the intro chain Intro02 to
 * Intro05 and sets the state to 2; at any other value it shows one random greeting and the menu
 * directly. Intro05 ends in the same menu, so Shop, Junk and End are reached from both paths.
 */
using UnityEngine;

public class dialogue_bok {

	public static void Start()
	{
		if (Script.quest.getQuestHelperState("ch5bokintro") == 1)
		{
			ScriptShadows.follow_actor("ch5_bok");
			ScriptShadows.dialogue_init("#100093","#15400");
			ScriptShadows.dialogue_add_question("#111","Intro02");
            // With the state at 2, later visits skip the intro and go straight to the menu.
            Script.quest.setQuestHelperState("ch5bokintro", 2);
        }
        else
		{
			ScriptShadows.follow_actor("ch5_bok");
			// Unity's integer Range excludes the upper bound, so random is 1, 2 or 3 and exactly
			// one greeting is set.
			var random = UnityEngine.Random.Range(1, 4);
			if (random == 1)
				ScriptShadows.dialogue_init("#100093", "#15405");
			if (random == 2)
				ScriptShadows.dialogue_init("#100093", "#15406");
			if (random == 3)
				ScriptShadows.dialogue_init("#100093", "#15407");
			ScriptShadows.dialogue_add_question("#3916","Shop");
			if (Game.player)
			{
				if (Game.player.HasJunkItems())
				{
					// Offered only when a player exists and carries junk; the label appends text
					// 2129 and the bok_sutler sell value, formatted as " (text: value)".
					Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("bok_sutler").ToString()), false);
				}
			}
			ScriptShadows.dialogue_add_question("#21001","End");
        }        
	}

	public static void Intro02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100086","#15401");
		ScriptShadows.dialogue_add_question("#111","Intro03");
	}

	public static void Intro03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100086","#15402");
		ScriptShadows.dialogue_add_question("#111","Intro04");
	}

	public static void Intro04()
	{
		ScriptShadows.follow_actor("ch5_bok");
		ScriptShadows.dialogue_init("#100093","#15403");
		ScriptShadows.dialogue_add_question("#111","Intro05");
	}

	public static void Intro05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100086","#15404");
		ScriptShadows.dialogue_add_question("#3916","Shop");
        if (Game.player)
        {
            if(Game.player.HasJunkItems())
            {
                Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("bok_sutler").ToString()), false);
            }
        }
        ScriptShadows.dialogue_add_question("#21001","End");
	}

    public static void Shop()
	{
		Script.dialogue.endDialogue(true);
		// In chapter 6 the shop uses the bok_sutler_ch6 stock, while Junk always sells through
		// bok_sutler.
		if(Script.quest.getQuestHelperState("currentchapter") == 6)
			Script.shop.startShop(Item.ShopTypeMask.merchant, "bok_sutler_ch6", "ch5_bok");
        else
            Script.shop.startShop(Item.ShopTypeMask.merchant, "bok_sutler", "ch5_bok");
    }

    public static void Junk()
    {
        Script.shop.sellJunkItems("bok_sutler");
        Script.dialogue.endDialogue(true);
    }

    public static void End()
	{
		Script.dialogue.endDialogue(true);
		// Same 1 to 3 roll: two outcomes show a popup over ch5_bok, the third over the player.
		var random = UnityEngine.Random.Range(1, 4);
		if (random == 1)
			ScriptShadows.add_actor_popup("ch5_bok", "#15408", 2);
		if (random == 2)
			ScriptShadows.add_actor_popup("ch5_bok", "#15409", 2);
		if (random == 3)
			ScriptShadows.add_player_popup("#15410", 2);
	}
}
