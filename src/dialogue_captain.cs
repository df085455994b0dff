/*
 * Drives the captain's talk and picks its opening from quest state. Helper state ch1topearrested
 * at 2 gives a closing line, dispute_side1_106 at 7 starts the theft branch, and any other state
 * gives a fallback line. The theft branch chains through dialogue_add_question targets and
 * ScriptShadows.wait calls, which take this class name and a method name, so renaming a step means
 * updating those strings. Along the way it removes the salt barrel, fades and repositions the
 * actors, sets ch1topearrested to 2, finishes dispute_side1_106 with 9, raises mercy and grants
 * 150 experience.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class dialogue_captain
{
	public static void Start()
	{
		// This is checked before the quest state, so once Theft04 has set the helper state to 2,
		// Start always takes this branch and can no longer begin the theft branch.
		if (Script.quest.getQuestHelperState("ch1topearrested") == 2)
		{
			ScriptShadows.follow_actor("ch1_ht_captain");
			ScriptShadows.player_look_at("ch1_ht_captain");

			// The Kalig check chooses between two variants of the closing line; any other player
			// gets #9157.
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100072", "#9156");
			}
			else
			{
				ScriptShadows.dialogue_init("#100072", "#9157");
			}

			ScriptShadows.dialogue_add_question("#111", "End");
		}
		else
		{
			if (Script.quest.getQuestState("dispute_side1_106") == 7)
			{
				ScriptShadows.follow_actor("ch1_ht_captain");
				ScriptShadows.player_look_at("ch1_ht_captain");
				ScriptShadows.dialogue_init("#100072", "#9158");
				ScriptShadows.dialogue_add_question("#111", "Theft02");
			}
			else
			{
				ScriptShadows.follow_actor("ch1_ht_captain");
				ScriptShadows.player_look_at("ch1_ht_captain");
				ScriptShadows.dialogue_init("#100072", "#9155");
				ScriptShadows.dialogue_add_question("#111", "End");
			}
		}
	}

	// THEFT
	public static void Theft02()
	{
		ScriptShadows.follow_player();

		// These are separate ifs rather than else-if, so the line that is set belongs to whichever
		// of Kalig, eria or archer is the current player.
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#9159");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#9160");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#9161");
		}

		ScriptShadows.dialogue_add_question("#111", "Theft03");
	}

	public static void Theft03()
	{
		ScriptShadows.follow_player();

		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#9162");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#9163");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#9164");
		}

		ScriptShadows.dialogue_add_question("#111", "FadeIn");
		// The barrel is removed when this line is shown, before the player chooses the FadeIn
		// option.
		ScriptShadows.remove_item("special_saltbarrel", 1);
	}

	public static void FadeIn()
	{

		Script.dialogue.hideDialogue();
		ScriptShadows.fade_in(0, 1);
		// Controls and cutscene skip stay off through the fade and teleports, and Theft04 turns
		// both back on together.
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// Timeline: FadeIn waits 1s, Teleport waits 2s, and Teleport2 repositions everyone, fades
		// back and waits 2s more, so Theft04's line comes about 5s after FadeIn.
		ScriptShadows.wait(1, "dialogue_captain", "Teleport");
	}

	public static void Teleport()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.wait(2, "dialogue_captain", "Teleport2");
	}

	public static void Teleport2()
	{
		ScriptShadows.teleport_player("ch1_ht_dionebox_player");
		ScriptShadows.teleport_to("ch1_ht_captain", "ch1_ht_topebox_captain");
		ScriptShadows.teleport_to("thole_guard_04b", "ch1_ht_topebox_guard01");
		ScriptShadows.teleport_to("thole_guard_05", "ch1_ht_topebox_guard02");

		ScriptShadows.look_at("ch1_ht_captain", "ch1_ht_topebox");
		ScriptShadows.look_at("thole_guard_04b", "ch1_ht_topebox");
		ScriptShadows.look_at("thole_guard_05", "ch1_ht_topebox");
		ScriptShadows.look_at("ch1_ht_tope", "ch1_ht_captain");

		ScriptShadows.fade_out(0f, 1);

		ScriptShadows.wait(2f, "dialogue_captain", "Theft04");
	}

	public static void Theft04()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();

		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070", "#9165");
		ScriptShadows.dialogue_add_question("#111", "FadeIn02");

		Script.quest.setQuestHelperState("ch1topearrested", 2);
	}

	public static void FadeIn02()
	{

		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait(2f, "dialogue_captain", "Teleport02");
	}

	public static void Teleport02()
	{
		// The scene needs timed waits between its actions, so it runs as a coroutine started
		// through Game.DoCoroutine.
		Game.DoCoroutine(Teleport02Co());
	}

	public static IEnumerator Teleport02Co()
	{
		ScriptShadows.fade_in(0f, 1);
		yield return new WaitForSeconds(1f);
		Script.actor.actorTeleport("ch1_ht_tope", "ht_tope_prison_helper");
		Script.quest.setQuestHelperState("ch1_tope_arrested", 2);
		Script.actor.makeTargettable("ch1_ht_tope", false);

		ScriptShadows.teleport_to("ch1_ht_captain", "ch1_ht_guardbackbox_captain");
		ScriptShadows.teleport_to("thole_guard_04b", "ch1_ht_guardbackbox_04b");
		ScriptShadows.teleport_to("thole_guard_05", "ch1_ht_guardbackbox_05");
		ScriptShadows.teleport_player("ch1_ht_dionebox_player");
		ScriptShadows.look_at_player("ch1_ht_dione");
		ScriptShadows.player_look_at("ch1_ht_dione");
		ScriptShadows.teleport_player("playerSpawn");

		// The coroutine does not yield on wait, so it carries straight on to the lines below in
		// the same frame. FadeOut02 therefore runs 2s later, after endDialogue and
		// switch_to_player have been called.
		ScriptShadows.wait(2f, "dialogue_captain", "FadeOut02");

		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.switch_to_player("spirit", true);
	}

	public static void FadeOut02()
	{
		ScriptShadows.fade_out(0, 1f);
		ScriptShadows.wait(1, "dialogue_captain", "Theft05");
	}

	public static void Theft05()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.follow_player();
		ScriptShadows.player_look_at("ch1_ht_dione");
		ScriptShadows.dialogue_init("#100000", "#9166");
		ScriptShadows.dialogue_add_question("#111", "Theft06");
	}

	public static void Theft06()
	{
		ScriptShadows.follow_actor("ch1_ht_dione");
		ScriptShadows.player_look_at("ch1_ht_dione");
		ScriptShadows.dialogue_init("#100071", "#9167");
		ScriptShadows.dialogue_add_question("#111", "Theft07");
	}

	public static void Theft07()
	{
		ScriptShadows.follow_actor("ch1_ht_dione");
		ScriptShadows.dialogue_init("#100071", "#9168");
		ScriptShadows.dialogue_add_question("#111", "Theft08");
		// The quest finish and the mercy increase happen when Theft07's line is shown, before
		// Theft08.
		Script.quest.setQuestFinished("dispute_side1_106", 9);

		Script.karma.increaseMercy();
	}

	public static void Theft08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#9169");
		ScriptShadows.dialogue_add_question("#111", "FinishEnd");
	}

	public static void FinishEnd()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_actor("ch1_ht_dione");
		ScriptShadows.add_exp(150UL);
		Script.fx.shootBlood(Script.actor.getActor("ch1_ht_dione").transform.position, 10, 15u, false);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
	}
}
