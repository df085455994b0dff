/*
 * Drives the talk with the actor ch4_tennok and the quest side4_101. Start shows one of two random
 * greetings, taken from a pool chosen by whether the player is Zaar, then offers every topic whose
 * gates hold. Most topic chains end by linking back to Start and setting their own helper state to
 * 2, so the topic drops out of the menu. Topics unlock one another through shared states: TenHere
 * sets ch4strike for TenReturn, TenStaff sets ch4zaar2 for TenFound, and TenFound sets ch4riddle
 * for TenRiddle. TenRiddle's charm is one of the two items TenYours takes before its closing
 * cutscene.
 */
using System;
using UnityEngine;

public class dialogue_lowkya_tennok
{
	public static void Start()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		// Range(1, 3) returns 1 or 2, one value for each of the two lines in either branch.
		int random = UnityEngine.Random.Range(1, 3);
		if (ScriptShadows.is_player("Zaar"))
		{
			if (random == 1)
			{
				ScriptShadows.dialogue_init("#100108", "#22002");
			}
			if (random == 2)
			{
				ScriptShadows.dialogue_init("#100108", "#22003");
			}
		}
		else
		{
			if (random == 1)
			{
				ScriptShadows.dialogue_init("#100108", "#22000");
			}
			if (random == 2)
			{
				ScriptShadows.dialogue_init("#100108", "#22001");
			}
		}
		// Topic gates combine a helper state of 1 (not yet heard), the active player and the
		// side4_101 state. For example, TenStaff and TenRiddle need side4_101 to be exactly 3,
		// while TenHere and TenReturn need it below 3.
		if (Script.quest.getQuestHelperState("dial_tennok_here") == 1 && ScriptShadows.is_player("carissa") && Script.quest.getQuestState("side4_101") < 3)
		{
			ScriptShadows.dialogue_add_question("#22005", "TenHere41_01");
		}
		if (Script.quest.getQuestHelperState("dial_tennok_return") == 1 && ScriptShadows.is_player("carissa") && Script.quest.getQuestHelperState("ch4strike") == 2 && Script.quest.getQuestState("side4_101") < 3)
		{
			ScriptShadows.dialogue_add_question("#22006", "TenReturn42_01");
		}
		if (Script.quest.getQuestHelperState("dial_tenok_staff") == 1 && ScriptShadows.is_player("Zaar") && Script.quest.getQuestState("side4_101") == 3)
		{
			ScriptShadows.dialogue_add_question("#22007", "TenStaff43_01");
		}
		// TenFound has no helper state of its own. It stays offered while the player is Zaar,
		// ch4zaar2 is 2 and side4_101 is under 5.
		if (ScriptShadows.is_player("Zaar") && Script.quest.getQuestHelperState("ch4zaar2") == 2 && Script.quest.getQuestState("side4_101") < 5)
		{
			ScriptShadows.dialogue_add_question("#22008", "TenFound44_01");
		}
		if (Script.quest.getQuestHelperState("dial_tenok_riddle") == 1 && ScriptShadows.is_player("Zaar") && Script.quest.getQuestState("side4_101") == 3 && Script.quest.getQuestHelperState("ch4riddle") == 2)
		{
			ScriptShadows.dialogue_add_question("#22009", "TenRiddle45_01");
		}
		if (Script.quest.getQuestHelperState("dial_tenok_macula") == 1 && ScriptShadows.is_player("Zaar") && Script.quest.getQuestHelperState("nostaff") == 2)
		{
			ScriptShadows.dialogue_add_question("#22010", "TenMacula46_01");
		}
		// This topic depends only on holding special_laststaff. TenYours47_01 removes that item,
		// so the option appears once.
		if (ScriptShadows.is_player("Zaar") && ScriptShadows.has_item("special_laststaff"))
		{
			ScriptShadows.dialogue_add_question("#22011", "TenYours47_01");
		}
		ScriptShadows.dialogue_add_question("#21001", "End");
	}

	/// <summary>
	/// Cutscene start: hides the dialogue, locks controls and cutscene skip, and moves the player
	/// to the winch box. After a 2.5f wait it hands over to CS02, which restores controls and skip.
	/// </summary>
	public static void CS01()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.look_at("ch4_winchman", "ch4_lk_winchman_lookbox");
		ScriptShadows.follow_player();
		ScriptShadows.move_player_to("ch4_lk_winch_playerbox");
		ScriptShadows.wait(2.5f, "dialogue_lowkya_tennok", "CS02");
	}

	public static void CS02()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.follow_player();
		ScriptShadows.player_look_at("ch4_lk_winch_playerlookbox");
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.dialogue_init("#100043", "#13801");
		ScriptShadows.dialogue_add_question("#111", "Start01");
		// The wait is keyed by class name and method name. It asks for EnableTravel 13 seconds
		// after this page opens, whatever the player answers meanwhile.
		ScriptShadows.wait(13f, "dialogue_lowkya_tennok", "EnableTravel");
	}

	public static void Start01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13802");
		ScriptShadows.dialogue_add_question("#13803", "Yes01");
		ScriptShadows.dialogue_add_question("#13804", "No01");
	}

	public static void TenHere41_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#22012");
		ScriptShadows.dialogue_add_question("#111", "TenHere41_02");
	}

	public static void TenHere41_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22013");
		ScriptShadows.dialogue_add_question("#111", "TenHere41_03");
	}

	public static void TenHere41_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#22014");
		ScriptShadows.dialogue_add_question("#111", "TenHere41_04");
	}

	public static void TenHere41_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22015");
		ScriptShadows.dialogue_add_question("#111", "TenHere41_05");
	}

	/// <summary>
	/// The Start option is added before the states are set, but Start only runs once chosen, so it
	/// already sees dial_tennok_here and ch4strike at 2. That hides this topic and meets
	/// TenReturn's ch4strike gate.
	/// </summary>
	public static void TenHere41_05()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22016");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("dial_tennok_here", 2);
		Script.quest.setQuestHelperState("ch4strike", 2);
		// side4_101 moves from 1 to 8 only when it is exactly 1; any other state is left alone.
		// End treats state 8 as excluded from its popup.
		if (Script.quest.getQuestState("side4_101") == 1)
		{
			Script.quest.setQuestState("side4_101", 8);
		}
	}

	public static void TenReturn42_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#22017");
		ScriptShadows.dialogue_add_question("#111", "TenReturn42_02");
	}

	public static void TenReturn42_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22018");
		ScriptShadows.dialogue_add_question("#111", "TenReturn42_03");
	}

	public static void TenReturn42_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#22019");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Marks the return topic heard and sets no other state.
		Script.quest.setQuestHelperState("dial_tennok_return", 2);
	}

	public static void TenStaff43_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22020");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_02");
	}

	public static void TenStaff43_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22021");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_03");
	}

	public static void TenStaff43_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22022");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_04");
	}

	public static void TenStaff43_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22023");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_05");
	}

	public static void TenStaff43_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22024");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_06");
	}

	public static void TenStaff43_06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22025");
		ScriptShadows.dialogue_add_question("#111", "TenStaff43_07");
	}

	public static void TenStaff43_07()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22026");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Marks the staff topic heard and sets ch4zaar2 to 2, which opens TenFound in Start.
		Script.quest.setQuestHelperState("dial_tenok_staff", 2);
		Script.quest.setQuestHelperState("ch4zaar2", 2);
	}

	public static void TenFound44_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22027");
		ScriptShadows.dialogue_add_question("#111", "TenFound44_02");
	}

	public static void TenFound44_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22028");
		ScriptShadows.dialogue_add_question("#111", "TenFound44_03");
	}

	public static void TenFound44_03()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22029");
		ScriptShadows.dialogue_add_question("#111", "TenFound44_04");
	}

	public static void TenFound44_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22030");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Sets ch4riddle to 2. That is one gate of TenRiddle, which also needs side4_101 still at
		// 3.
		Script.quest.setQuestHelperState("ch4riddle", 2);
	}

	public static void TenRiddle45_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22031");
		ScriptShadows.dialogue_add_question("#111", "TenRiddle45_02");
	}

	public static void TenRiddle45_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22032");
		ScriptShadows.dialogue_add_question("#111", "TenRiddle45_03");
	}

	public static void TenRiddle45_03()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22033");
		ScriptShadows.dialogue_add_question("#111", "TenRiddle45_04");
	}

	public static void TenRiddle45_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22034");
		ScriptShadows.dialogue_add_question("#111", "TenRiddle45_05");
	}

	public static void TenRiddle45_05()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22035");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Moving side4_101 from 3 to 4 drops both TenStaff and TenRiddle from Start's menu. The
		// charm granted below is one of the two items TenYours47_01 removes.
		Script.quest.setQuestHelperState("dial_tenok_riddle", 2);
		Script.quest.setQuestState("side4_101", 4);
		ScriptShadows.add_item("special_greyclawcharm", string.Empty, null, false);
	}

	public static void TenMacula46_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22036");
		ScriptShadows.dialogue_add_question("#111", "TenMacula46_02");
	}

	public static void TenMacula46_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22037");
		ScriptShadows.dialogue_add_question("#111", "TenMacula46_03");
	}

	public static void TenMacula46_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22038");
		ScriptShadows.dialogue_add_question("#111", "TenMacula46_04");
	}

	public static void TenMacula46_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22039");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Marks the Macula topic heard; its gate in Start also needs helper state nostaff at 2.
		Script.quest.setQuestHelperState("dial_tenok_macula", 2);
	}

	public static void TenYours47_01()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22040");
		ScriptShadows.dialogue_add_question("#111", "TenYours47_02");
		// The items are taken and charity is raised on the first page, before the rest of the
		// chain plays. With special_laststaff gone, Start no longer offers this topic.
		ScriptShadows.remove_item("special_laststaff", 1);
		ScriptShadows.remove_item("special_greyclawcharm", 1);
		Script.karma.increaseCharity();
	}

	public static void TenYours47_02()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22041");
		ScriptShadows.dialogue_add_question("#111", "TenYours47_03");
	}

	public static void TenYours47_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#22042");
		ScriptShadows.dialogue_add_question("#111", "TenYours47_04");
	}

	public static void TenYours47_04()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22043");
		ScriptShadows.dialogue_add_question("#111", "TenYours47_05");
	}

	public static void TenYours47_05()
	{
		ScriptShadows.follow_actor("ch4_tennok");
		ScriptShadows.dialogue_init("#100108", "#22044");
		ScriptShadows.dialogue_add_question("#111", "TenYours47_06");
	}

	public static void TenYours47_06()
	{
		// Hides the dialogue and locks controls and skip before fade_in. TenYours47_07 runs after
		// 1.5f, and TenYours47_08 unlocks controls and skip again.
		Script.dialogue.hideDialogue();
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait(1.5f, "dialogue_lowkya_tennok", "TenYours47_07");
	}

	public static void TenYours47_07()
	{
		// Removes Tennok and all five greyclaw actors between the fade_in of TenYours47_06 and the
		// fade_out below.
		ScriptShadows.disable_actor("ch4_tennok");
		ScriptShadows.disable_actor("greyclaw1");
		ScriptShadows.disable_actor("greyclaw2");
		ScriptShadows.disable_actor("greyclaw3");
		ScriptShadows.disable_actor("greyclaw4");
		ScriptShadows.disable_actor("greyclaw5");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1f, "dialogue_lowkya_tennok", "TenYours47_08");
	}

	public static void TenYours47_08()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.quest.setQuestHelperState("ch4minesopen", 2);
		// Finishes side4_101 with state 9, sets ch4minesopen to 2 and grants 150000 experience,
		// passed as an unsigned long literal.
		Script.quest.setQuestFinished("side4_101", 9);
		ScriptShadows.add_exp(150000ul);
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// After closing, popup #22004 plays when ch4zaar is 1 and side4_101 is at least 3 but
		// neither 8 nor 10. For example, state 4 after TenRiddle passes, while state 8 set by
		// TenHere fails. Setting ch4zaar to 2 stops the popup from repeating.
		if (Script.quest.getQuestHelperState("ch4zaar") == 1 && Script.quest.getQuestState("side4_101") >= 3 && Script.quest.getQuestState("side4_101") != 8 && Script.quest.getQuestState("side4_101") != 10)
		{
			Script.quest.setQuestHelperState("ch4zaar", 2);
			ScriptShadows.add_player_popup("#22004", 3f, VoiceoverManager.Priority.High, null, true);
		}
	}
}
