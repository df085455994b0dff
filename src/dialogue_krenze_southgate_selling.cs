/*
 * Plays only the second half of the south gate scene. Start runs Cutscene, which blocks the gate
 * path, brings ch1_h_krenze in at ch2_box_southgate_krenze02 with an aura, and after 1 s calls
 * Main03. The answers then lead from Main03 through Main05 to End, and 1 s waits naming this class
 * lead on to End02 and End03. Compared with End in dialogue_krenze_southgate, this End gives back
 * controls and cutscene skip at once, and End03 also calls enable_save.
 */
using System.Collections.Generic;
using UnityEngine;

// class dialogue_krenze_southgate_selling_Class
public class dialogue_krenze_southgate_selling
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{
		Game.DoCoroutine(Cutscene());
	}

	public static System.Collections.IEnumerator Cutscene()
	{
		// The obstacle is created first, with no gate animation, so the path is blocked from the
		// start of the scene.
		ScriptShadows.create_obstacle("southgate_kolizia");

		ScriptShadows.teleport_to("ch1_h_krenze", "ch2_box_southgate_krenze02");
		Script.actor.enableActor(true, "ch1_h_krenze");
		Script.actor.fadeIn("ch1_h_krenze", 1f);

		Script.fx.spawnFX("fx_krenze_aura_spawner", "ch2_box_southgate_krenze02", "fx_krenze_aura2", false);
		
		Script.actor.setTrigger("ch1_h_krenze", "One_Stand");

		yield return new WaitForSeconds(1f);

		Main03();
	}

	public static void Main03()
	{
		ScriptShadows.show_dialogue();

		// The barrier is spawned under the name "gate_magic_barrier", the same name used in the
		// south gate scene.
		Script.fx.spawnFX("fx_gate_magic_barrier_spawner", "gate_magic_barrier_helper", "gate_magic_barrier", false);

		ScriptShadows.enable_actor("ch1_h_krenze");
		Script.actor.resetTrigger("ch1_h_krenze", "One_Stand");

		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.look_at_player("ch1_h_krenze");
		ScriptShadows.player_look_at("ch1_h_krenze");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4652"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main04"); 

	}

	public static void Main04()
	{
		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4653"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main05"); 	
	}

	public static void Main05()
	{
		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4654"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End"); 

		// Set when the last line is shown, before the answer leads to End.
		Script.quest.setQuestHelperState("ch2outlands", 2);
	}

	public static void End ()
	{
	
		Script.dialogue.hideDialogue();


		
		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		
		Script.quest.setQuestFinished("main2_1", 8);

		ScriptShadows.add_exp(500);
		Script.quest.setQuestState("main2_7", 2);
		Script.quest.setQuestActive("main2_7", true);
		
		// The method name strings must match the methods of this class, because the wait calls
		// them by name.
		ScriptShadows.wait(1f, "dialogue_krenze_southgate_selling", "End02");
	}
	public static void End02()
	{
		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");

		ScriptShadows.wait(1f, "dialogue_krenze_southgate_selling", "End03");
	}
	public static void End03 ()
	{
		Script.dialogue.endDialogue(true);

		Script.fx.enableFX(false, "fx_krenze_aura2");
		
		ScriptShadows.disable_actor("ch1_h_krenze");
		// This aura is stopped with stop_particle, while "fx_krenze_aura2" is turned off with
		// enableFX.
		ScriptShadows.stop_particle("fx_krenze_aura");
			
		ScriptShadows.enable_save();
		ScriptShadows.autosave(false);
	}
}
