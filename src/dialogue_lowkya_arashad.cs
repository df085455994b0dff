/*
 * Runs the talk with the merchant actor ch4_ht_arashad, with ch4_o_saleen as a second speaker.
 * Start picks one of three paths from quest helper states: a one-time intro chain, or a random
 * greeting from a pool of four or a pool of three. Answer options carry the name of a method of
 * this class (Intro01, Shop, End), so the conversation advances as a chain of such named steps.
 * Intro05 and both greeting pools end on the same Shop, Junk and End menu, and End schedules a
 * random farewell popup from matching pools.
 */
using System;
using UnityEngine;

public class dialogue_lowkya_arashad
{
	public static void Start()
	{
		ScriptShadows.look_at_player("ch4_o_saleen");
		ScriptShadows.look_at_player("ch4_ht_arashad");
		// Helper state 1 marks the intro as pending. Setting it to 2 below sends later visits to
		// the greeting pools, so the intro chain plays once.
		if (Script.quest.getQuestHelperState("dialogue_arashad_lowkyaintro") == 1)
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100043", "#2316");
			ScriptShadows.dialogue_add_question("#111", "Intro01");
			Script.quest.setQuestHelperState("dialogue_arashad_lowkyaintro", 2);
		}
		else if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
		{
			// Random.Range with int arguments excludes the upper bound, so this yields 1 to 4.
			// Each of the four greetings below has one chance in four, and adding a greeting means
			// raising the 5.
			int random = UnityEngine.Random.Range(1, 5);
			if (random == 1)
			{
				ScriptShadows.follow_actor("ch4_o_saleen");
				ScriptShadows.player_look_at("ch4_o_saleen");
				ScriptShadows.dialogue_init("#100051", "#2319");
			}
			if (random == 2)
			{
				ScriptShadows.follow_actor("ch4_ht_arashad");
				ScriptShadows.player_look_at("ch4_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#2303");
			}
			if (random == 3)
			{
				ScriptShadows.follow_actor("ch4_o_saleen");
				ScriptShadows.player_look_at("ch4_o_saleen");
				ScriptShadows.dialogue_init("#100051", "#2320");
			}
			if (random == 4)
			{
				ScriptShadows.follow_actor("ch4_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#2304");
				ScriptShadows.player_look_at("ch4_ht_arashad");
			}
			ScriptShadows.dialogue_add_question("#3916", "Shop");
			// The junk option appears only when a player object exists and carries junk. Its label
			// appends the sell value quoted under the same shop key arashad_kya that Junk sells
			// to, giving a suffix such as " (X: 120)", where X is the text GFLanguageManager
			// returns for 2129.
			if (Game.player && Game.player.HasJunkItems())
			{
				Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("arashad_kya").ToString()), false);
			}
			ScriptShadows.dialogue_add_question("#21001", "End");
		}
		else
		{
			// Without lost-cargo state 2, only Arashad speaks, and Range(1, 4) yields 1 to 3 for
			// the three greetings.
			int random = UnityEngine.Random.Range(1, 4);
			if (random == 1)
			{
				ScriptShadows.follow_actor("ch4_ht_arashad");
				ScriptShadows.player_look_at("ch4_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#2305");
			}
			if (random == 2)
			{
				ScriptShadows.follow_actor("ch4_ht_arashad");
				ScriptShadows.player_look_at("ch4_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#2306");
			}
			if (random == 3)
			{
				ScriptShadows.follow_actor("ch4_ht_arashad");
				ScriptShadows.player_look_at("ch4_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#2307");
			}
			ScriptShadows.dialogue_add_question("#3916", "Shop");
			if (Game.player && Game.player.HasJunkItems())
			{
				Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("arashad_kya").ToString()), false);
			}
			ScriptShadows.dialogue_add_question("#21001", "End");
		}
	}

	/// <summary>
	/// First intro page. Lost-cargo state 2 routes through Intro02 to Intro04, which alternate
	/// speakers; any other state skips straight to Intro05.
	/// </summary>
	public static void Intro01()
	{
		ScriptShadows.follow_actor("ch4_ht_arashad");
		ScriptShadows.player_look_at("ch4_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#2300");
		if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "Intro02");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Intro05");
		}
	}

	public static void Intro02()
	{
		// Turns the two actors toward each other for the exchange; Intro05 turns them back to the
		// player.
		ScriptShadows.look_at("ch4_o_saleen", "ch4_ht_arashad");
		ScriptShadows.look_at("ch4_ht_arashad", "ch4_o_saleen");
		ScriptShadows.follow_actor("ch4_o_saleen");
		ScriptShadows.player_look_at("ch4_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#2317");
		ScriptShadows.dialogue_add_question("#111", "Intro03");
	}

	public static void Intro03()
	{
		ScriptShadows.follow_actor("ch4_ht_arashad");
		ScriptShadows.player_look_at("ch4_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#2301");
		ScriptShadows.dialogue_add_question("#111", "Intro04");
	}

	public static void Intro04()
	{
		ScriptShadows.follow_actor("ch4_o_saleen");
		ScriptShadows.player_look_at("ch4_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#2318");
		ScriptShadows.dialogue_add_question("#111", "Intro05");
	}

	public static void Intro05()
	{
		ScriptShadows.look_at_player("ch4_o_saleen");
		ScriptShadows.look_at_player("ch4_ht_arashad");
		ScriptShadows.follow_actor("ch4_ht_arashad");
		ScriptShadows.player_look_at("ch4_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#2302");
		ScriptShadows.dialogue_add_question("#3916", "Shop");
		if (Game.player && Game.player.HasJunkItems())
		{
			Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("arashad_kya").ToString()), false);
		}
		ScriptShadows.dialogue_add_question("#21001", "End");
	}

	public static void Shop()
	{
		// Closes the dialogue first, then opens the merchant shop with the same stock key
		// arashad_kya that the junk sale uses.
		Script.dialogue.endDialogue(true);
		Script.shop.startShop(Item.ShopTypeMask.merchant, "arashad_kya", "ch4_ht_arashad");
	}

	public static void Junk()
	{
		// Sells under arashad_kya, the key whose value the Junk option label quoted, then closes
		// the dialogue.
		Script.shop.sellJunkItems("arashad_kya");
		Script.dialogue.endDialogue(true);
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// The farewell is deferred by one second, after the dialogue has closed, by naming this
		// class and arashadlowkya_close02.
		ScriptShadows.wait(1f, "dialogue_lowkya_arashad", "arashadlowkya_close02");
	}

	public static void arashadlowkya_close02()
	{
		// Mirrors Start's pools. Lost-cargo state 2 gives four popups split between the two
		// actors; otherwise there are three, all from Arashad.
		if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
		{
			int random = UnityEngine.Random.Range(1, 5);
			if (random == 1)
			{
				ScriptShadows.add_actor_popup("ch4_o_saleen", "#2321", 2f);
			}
			if (random == 2)
			{
				ScriptShadows.add_actor_popup("ch4_ht_arashad", "#2308", 2f);
			}
			if (random == 3)
			{
				ScriptShadows.add_actor_popup("ch4_o_saleen", "#2322", 2f);
			}
			if (random == 4)
			{
				ScriptShadows.add_actor_popup("ch4_ht_arashad", "#2309", 2f);
			}
		}
		else
		{
			int random = UnityEngine.Random.Range(1, 4);
			if (random == 1)
			{
				ScriptShadows.add_actor_popup("ch4_ht_arashad", "#2310", 2f);
			}
			if (random == 2)
			{
				ScriptShadows.add_actor_popup("ch4_ht_arashad", "#2311", 2f);
			}
			if (random == 3)
			{
				ScriptShadows.add_actor_popup("ch4_ht_arashad", "#2312", 2f);
			}
		}
	}
}
