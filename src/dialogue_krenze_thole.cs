/*
 * Runs a talk with ch1_h_krenze: one line from that actor, a reply chosen by which companion is
 * enabled, and three more lines, then End, End02 and End03 linked by 1 s waits. End moves quest
 * main2_6 to state 3, clears a failed flag on it and makes it active again. End03 makes the arena
 * gate interactable, closes the arena door and enables the "arena_kolizia" nav obstacle.
 */
using UnityEngine;

public class dialogue_krenze_thole
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.look_at_player("ch1_h_krenze");
		ScriptShadows.player_look_at("ch1_h_krenze");

		ScriptShadows.dialogue_init("#100042", "#4655");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_player();


		// These are separate ifs. Each enabled companion calls dialogue_init, and the one question
		// added after them leads to Main03.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4656");
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4657");
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4658");
		}


		ScriptShadows.dialogue_add_question("#111", "Main03");
	}


	public static void Main03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");

		ScriptShadows.dialogue_init("#100042", "#4659");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");

		ScriptShadows.dialogue_init("#100042", "#4999");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");

		ScriptShadows.dialogue_init("#100042", "#5059");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End ()
	{
	
		Script.dialogue.hideDialogue();

		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);

		Script.quest.setQuestState("main2_6", 3);
		
		ScriptShadows.wait(1f, "dialogue_krenze_thole", "End02");

		// The wait above only schedules End02, so this quest reset still runs within this call. If
		// main2_6 is marked failed, both Failed and Completed are cleared before the quest is made
		// active.
		if (QuestManager.Instance)
		{
			Quest quest = QuestManager.Instance.GetQuest("main2_6");
			if (quest.Failed)
			{
				quest.Failed = false;
				quest.Completed = false;
			}
		}
		Script.quest.setQuestActive("main2_6", true);
		
		
	}
	public static void End02()
	{
		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");
		// The 1 s fade matches the 1 s wait, so End03 disables the actor just as the fade ends.
		Script.actor.fadeOut("ch1_h_krenze", 1f);

		ScriptShadows.wait(1f, "dialogue_krenze_thole", "End03");
	}
	public static void End03 ()
	{
		Script.dialogue.endDialogue(true);

		Script.fx.enableFX(false, "fx_krenze_aura");

		ScriptShadows.disable_actor("ch1_h_krenze");

		Script.obj.makeInteractable("ch2_nc_arena_gate", true);
		Script.playHelperAnimation("arenadoor", "close");

		// This blocks the arena passage together with the closed door animation above.
		Script.actor.setNavMeshObstacleEnabled("arena_kolizia", true);
	}
}
