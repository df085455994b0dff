/*
 * Runs the winch cutscene and the winchman's talk around it. Start's only option calls CS01, which
 * starts winchmanCutsceneCs. That coroutine locks controls, moves the winchman and the player into
 * place, plays pullpush on lift_mechanism and schedules CS02. CS02 plays the lift's down
 * animation, restores controls and reopens the dialogue. From Start01, the Yes and No branches
 * each take three pages to the same Captured01 or Krenze01 choice. Both choices lead through
 * Main01 to Main03, and CS03 closes the talk and sets main4_4 to 3.
 */
using System.Collections;
using UnityEngine;

public class dialogue_lowkya_winchman
{
	public static void Start()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13800");
		ScriptShadows.dialogue_add_question("#111", "CS01");
	}

	public static IEnumerator winchmanCutsceneCs(float delay)
	{
		// CS01 passes 0 for delay. With the 0.2 and 2 second waits and the 2.5f wait below, CS02
		// runs about 4.7 seconds after CS01.
		yield return new WaitForSeconds(delay);
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.follow_player();
		ScriptShadows.move_to("ch4_winchman", "ch4_winchman_position");
		// Starts the player's move 0.2 seconds after the winchman's.
		yield return new WaitForSeconds(0.2f);
		ScriptShadows.move_player_to("ch4_lk_winch_playerbox");
		yield return new WaitForSeconds(2f);
		ScriptShadows.look_at("ch4_winchman", "lift_mechanism");
		Script.playHelperAnimation("lift_mechanism", "pullpush");
		ScriptShadows.wait(2.5f, "dialogue_lowkya_winchman", "CS02");
		yield break;
	}

	public static void CS01()
	{
		// Calling winchmanCutsceneCs only builds the iterator and runs none of its body, so it is
		// handed to Game.DoCoroutine.
		Game.DoCoroutine(winchmanCutsceneCs(0f));
	}

	public static void CS02()
	{
		ScriptShadows.move_to("ch4_winchman", "ch4_winchman_position2");
		Script.playHelperAnimation("kya_lift", "down");
		ch4_winchman.EnableDownElevator();
		ScriptShadows.show_dialogue();
		ScriptShadows.follow_player();
		ScriptShadows.player_look_at("ch4_lk_winch_playerlookbox");
		// Undoes the locks set in the coroutine: controls and cutscene skip come back here, along
		// with the dialogue.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.dialogue_init("#100043", "#13801");
		ScriptShadows.dialogue_add_question("#111", "Start01");
		// EnableTravel is asked for 6 seconds after CS02, about 10.7 seconds after CS01, however
		// far the talk has got.
		ScriptShadows.wait(6f, "dialogue_lowkya_winchman", "EnableTravel");
	}

	public static void Start01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13802");
		ScriptShadows.dialogue_add_question("#13803", "Yes01");
		ScriptShadows.dialogue_add_question("#13804", "No01");
	}

	public static void Yes01()
	{
		// The first enabled player among Kalig, eria and archer, tested in that order, picks the
		// reply. No01, Captured01 and Krenze01 choose in the same way.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#13805");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#13806");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#13807");
		}
		ScriptShadows.dialogue_add_question("#111", "Yes02");
	}

	public static void Yes02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13808");
		ScriptShadows.dialogue_add_question("#111", "Yes03");
	}

	public static void Yes03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13809");
		// Yes03 and No03 offer the same two options, so both branches rejoin at this choice.
		ScriptShadows.dialogue_add_question("#13810", "Captured01");
		ScriptShadows.dialogue_add_question("#13811", "Krenze01");
	}

	public static void No01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#13812");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#13813");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#13814");
		}
		ScriptShadows.dialogue_add_question("#111", "No02");
	}

	public static void No02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13815");
		ScriptShadows.dialogue_add_question("#111", "No03");
	}

	public static void No03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13816");
		ScriptShadows.dialogue_add_question("#13810", "Captured01");
		ScriptShadows.dialogue_add_question("#13811", "Krenze01");
	}

	public static void Captured01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#13817");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#13818");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#13819");
		}
		ScriptShadows.dialogue_add_question("#111", "Captured02");
	}

	public static void Captured02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13820");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Krenze01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#13821");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#13822");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#13823");
		}
		ScriptShadows.dialogue_add_question("#111", "Krenze02");
	}

	public static void Krenze02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13824");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13825");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13826");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#13827");
		ScriptShadows.dialogue_add_question("#111", "CS03");
	}

	public static void CS03()
	{
		// Closes the talk and sets main4_4 to 3. Controls were already restored in CS02, so this
		// step does not unlock them.
		Script.dialogue.endDialogue(true);
		ScriptShadows.player_look_at("ch4_lk_winch_playermove");
		ScriptShadows.follow_player();
		Script.quest.setQuestState("main4_4", 3);
	}

	public static void EnableTravel()
	{
		// Opens the travel point and removes lift_obstacle, both on the timer started in CS02.
		ScriptShadows.enable_interaction("ch4_lk_travelpoint_kyallisar");
		ScriptShadows.remove_obstacle("lift_obstacle");
	}

	public static void End()
	{
		// Besides closing the dialogue, End re-enables controls and cutscene skip.
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}
}
