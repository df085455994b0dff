/*
 * Runs the talk after the arena battle. It opens with a line chosen by the enabled companion, then
 * a "#4604" line, then lines from nomad_npc04, which Main02 enables, and from ch1_h_krenze_real.
 * End starts the Cutscene coroutine. Cutscene removes ch1_h_krenze_real, spawns two nomads, opens
 * the arena door under a camera shot, ends the dialogue, queues popups, sets quest states and
 * saves. FadeOut leads to Dialogue after a 2 s wait. Together they repeat the actor disabling and
 * quest updates without the cutscene, and they also call setQuestActive and remove the arena
 * obstacle.
 */
using System.Collections.Generic;
using UnityEngine;

// class dialogue_zaar_endbattle_Class
public class dialogue_zaar_endbattle
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{

		ScriptShadows.follow_player();

		// These are separate ifs. Each enabled companion calls dialogue_init, and one shared
		// question added after them leads to Main01.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100027", "#4599");
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100001", "#4601");
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100022", "#4603");
		}

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}


	public static void Main01()
	{
		// Set once this step is reached, before its line is answered.
		Script.quest.setQuestHelperState("ht_zaardead", 2);

		ScriptShadows.follow_player();

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100000", "#4604");

		

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		// Enabled here so the camera has an actor to follow; Cutscene disables it again at the
		// end.
		Script.actor.enableActor(true, "nomad_npc04");
		ScriptShadows.follow_actor("nomad_npc04");
		ScriptShadows.look_at_player("nomad_npc04");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100050", "#4605");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_actor("nomad_npc04");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100050", "#4606");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.look_at_player("ch1_h_krenze_real");
		ScriptShadows.follow_actor("ch1_h_krenze_real");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4607");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		
		ScriptShadows.follow_actor("ch1_h_krenze_real");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4608");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		
		ScriptShadows.follow_actor("ch1_h_krenze_real");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4609");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		// This hides the dialogue but does not end it. endDialogue is called in Cutscene only
		// after the camera is back on the player, about 8 s later (1.5 + 1.5 + 1 + 0.5 + 3 + 0.5).
		Script.dialogue.hideDialogue();
		
		Game.DoCoroutine(Cutscene());
	}

	public static System.Collections.IEnumerator Cutscene()
	{
		MusicPlayer.Play("nomads_camp_escape");

		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze_real", false);
		Script.actor.setTrigger("ch1_h_krenze_real", "MagicStart");

		// The trigger is held for 1.5 s. Then the 1.5 s fade-out and a matching wait run before
		// the actor is disabled.
		yield return new WaitForSeconds(1.5f);	

		Script.actor.resetTrigger("ch1_h_krenze_real", "MagicStart");

		Script.actor.fadeOut("ch1_h_krenze_real", 1.5f);

		// The third argument names each spawned actor, and moveTo uses these names below.
		Script.actor.spawner.spawn("arena_gate_nomad_spawn_helper_01", "nomad_warrior_spawner", "gate_nomad_01");
		Script.actor.spawner.spawn("arena_gate_nomad_spawn_helper_02", "nomad_archer_spawner", "gate_nomad_02");

		yield return new WaitForSeconds(1.5f);	

		Script.actor.enableActor(false, "ch1_h_krenze_real");

		// The nav obstacle is turned off before the door opens, so the nomads can walk through.
		Script.actor.setNavMeshObstacleEnabled("arena_kolizia", false);

		ScriptShadows.enable_save();

		Script.camera.cameraFollow("arena_gate_cam_helper");

		// Gives the camera 1 s to reach the gate helper before the door opens.
		yield return new WaitForSeconds(1f);

		Script.playHelperAnimation("arenadoor", "open");
		Script.fx.spawnFX("fx_arena_gate_open_spawner", "arena_gate_cam_helper", false);

		yield return new WaitForSeconds(0.5f);	

		Script.actor.moveTo("gate_nomad_01", "arena_gate_nomad_move_helper_01", null);	
		Script.actor.moveTo("gate_nomad_02", "arena_gate_nomad_move_helper_02", null);	

		yield return new WaitForSeconds(3f);	
		
		Script.camera.cameraFollowPlayer();

		yield return new WaitForSeconds(0.5f);	

		Script.dialogue.endDialogue(true);



		// Popups are added in this order: "#4610", a companion line, "#4614", then more companion
		// lines. For example, with Kalig enabled the order is #4610, #4611, #4614, #4615, #4616,
		// each given 2 s.
		ScriptShadows.add_player_popup("#4610", 2f, VoiceoverManager.Priority.High, null, true);

		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#4611", 2f, VoiceoverManager.Priority.High, null, true);
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#4612", 2f, VoiceoverManager.Priority.High, null, true);
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#4613", 2f, VoiceoverManager.Priority.High, null, true);
		}


		ScriptShadows.add_player_popup("#4614", 2f, VoiceoverManager.Priority.High, null, true);

		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#4615", 2f, VoiceoverManager.Priority.High, null, true);
			ScriptShadows.add_player_popup("#4616", 2f, VoiceoverManager.Priority.High, null, true);
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#4617", 2f, VoiceoverManager.Priority.High, null, true);
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#4618", 2f, VoiceoverManager.Priority.High, null, true);
		}


		// This is the same helper check the south gate Cutscene uses. State 2 moves main2_6 to 6;
		// any other state moves main2_1 to 7. main2_10 is set to 5 either way.
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			Script.quest.setQuestState("main2_6", 6);
		}
		else
		{
			Script.quest.setQuestState("main2_1", 7);
		}

		Script.quest.setQuestState("main2_10", 5);

		ScriptShadows.disable_actor("nomad_npc04");

		ScriptShadows.autosave(false);
	}

	public static void FadeOut()
	{
		ScriptShadows.disable_actor("nomad_npc04");
		ScriptShadows.disable_actor("ch1_h_krenze_real");
		ScriptShadows.teleport_player("ch1_nc_arenabox_arenaexit");
		ScriptShadows.fade_out(0, 1);
		ScriptShadows.wait(2f, "dialogue_zaar_endbattle", "Dialogue");
	}

	/// <summary>
	/// Mirrors the end of Cutscene, but it also removes the arena obstacle by name and makes the
	/// chosen quest active.
	/// </summary>
	public static void Dialogue()
	{
		ScriptShadows.disable_actor("nomad_npc04");
		ScriptShadows.disable_actor("ch1_h_krenze_real");
		ScriptShadows.remove_obstacle("arena_kolizia");

		ScriptShadows.enable_save();

		if(Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			Script.quest.setQuestState("main2_6", 6);
			Script.quest.setQuestActive("main2_6", true);
		}
		else
		{
			Script.quest.setQuestState("main2_1", 7);
			Script.quest.setQuestActive("main2_1", true);
		}

		Script.quest.setQuestState("main2_10", 5);
	}


}
