/*
 * Plays the scene at the south gate with ch1_h_krenze: an opening line, the barrier and gate
 * opening, the player walking through, the gate closing, then one of two endings chosen by quest
 * state. Each step names the next one as a method of this class, either as the target of a
 * dialogue answer or in a ScriptShadows.wait call with this class name, so renaming a method means
 * updating those strings. Cutscene is the one coroutine, started from Main02. If quest helper
 * "ch2emptythole" is 2, the flow goes to Main03Empty and then EndEmpty. Otherwise ch1_h_krenze
 * returns and Main03 through Main05 lead to End, End02 and End03.
 */
using System.Collections.Generic;
using UnityEngine;

// class dialogue_krenze_southgate_Class
public class dialogue_krenze_southgate
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{

		ScriptShadows.follow_actor("ch2_nc_southgate_plane");
		ScriptShadows.look_at("ch1_h_krenze", "ch2_box_southgate_gatehelper");

		// Gate01 resets this trigger, so the MagicStart animation is only held for the span of the
		// first line.
		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
		

		// Fx Spawn success
		Script.fx.spawnFXOnActor("fx_krenze_unlocking_gate_spawner", "ch1_h_krenze", false);

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4650"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Gate01"); 
	}

	/// <summary>
	/// Runs when the first question is answered: it turns off the barrier effect, then waits 1.5 s
	/// before Gate02 opens the gate.
	/// </summary>
	public static void Gate01()
	{
		Script.dialogue.hideDialogue();

		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");

		ScriptShadows.follow_actor("ch2_box_southgate_gatehelper");

		// Main03 spawns a new barrier under the same name "gate_magic_barrier", so the two names
		// must stay the same.
		Script.fx.enableFX(false, "gate_magic_barrier");
		Script.fx.spawnFX("fx_gate_barrier_remove_spawner", "ch2_box_southgate_gatehelper", false);
		ScriptShadows.wait(1.5f, "dialogue_krenze_southgate", "Gate02");
	}

	public static void Gate02()
	{
		// Cutscene plays "close" on these same two helpers, so the pairs have to match.
		Script.playHelperAnimation("southgate01", "open");
		Script.playHelperAnimation("southgate02", "open");

		Script.fx.spawnFX("sfx_metal_door_nomands_camp_southgate", "ch2_box_southgate_gatehelper", false);
		// Cutscene recreates this obstacle once the gate has shut, which blocks the path again.
		ScriptShadows.remove_obstacle("southgate_kolizia");

		ScriptShadows.wait(2f, "dialogue_krenze_southgate", "Main01");
	}

	/// <summary>
	/// Shows the dialogue again, which Gate01 hid while the gate effects played.
	/// </summary>
	public static void Main01()
	{
		ScriptShadows.show_dialogue();

		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.look_at_player("ch1_h_krenze");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4651"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main02"); 

	}

	/// <summary>
	/// The player is sent through the gate before Cutscene starts; Cutscene waits 1.5 s and then 3
	/// s before the gate closes behind them.
	/// </summary>
	public static void Main02()
	{

		Script.dialogue.hideDialogue();

		ScriptShadows.follow_player();
		ScriptShadows.move_player_to("ch2_box_southgate_player02");

		Game.DoCoroutine(Cutscene());
	}

	public static System.Collections.IEnumerator Cutscene()
	{

		Script.actor.fadeOut("ch1_h_krenze", 1f);
		// The wait is 0.5 s longer than the 1 s fade, so the actor is fully faded before it is
		// disabled.
		yield return new WaitForSeconds(1.5f);
	
		Script.fx.enableFX(false, "fx_krenze_aura");

		Script.actor.enableActor(false, "ch1_h_krenze");

		yield return new WaitForSeconds(3f);

		ScriptShadows.player_look_at("ch2_box_southgate_gatehelper");
		ScriptShadows.follow_actor("ch2_box_southgate_gatehelper");

		Script.playHelperAnimation("southgate01", "close");
		Script.playHelperAnimation("southgate02", "close");

		Script.fx.spawnFX("sfx_metal_door_nomands_camp_southgate", "ch2_box_southgate_gatehelper", false);

		ScriptShadows.create_obstacle("southgate_kolizia");

		// For example, helper state 2 and main2_15 state 3 go to BlindDemon01. Helper state 2 and
		// main2_15 state 1 go straight to Main03Empty. Any other helper state makes ch1_h_krenze
		// reappear.
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			if(Script.quest.getQuestState("main2_15") > 1)
			{
				BlindDemon01();
			}
			else
			{
				Main03Empty();
			}
		}
		else
		{
			// The actor is teleported before it is enabled and faded in, so it appears at
			// ch2_box_southgate_krenze02.
			ScriptShadows.teleport_to("ch1_h_krenze", "ch2_box_southgate_krenze02");
			Script.actor.enableActor(true, "ch1_h_krenze");
			Script.actor.fadeIn("ch1_h_krenze", 1f);

			// The effect is named "fx_krenze_aura2" here, and End03 turns it off by that name.
			Script.fx.spawnFX("fx_krenze_aura_spawner", "ch2_box_southgate_krenze02", "fx_krenze_aura2", false);
			
			// Main03 resets this trigger.
			Script.actor.setTrigger("ch1_h_krenze", "One_Stand");

			yield return new WaitForSeconds(1f);

			Main03();
		}
	}

	public static void Main03()
	{
		ScriptShadows.show_dialogue();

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

		// This is set as soon as the last line is shown, before the player answers.
		Script.quest.setQuestHelperState("ch2outlands", 2);
	}

	public static void End ()
	{
	
		Script.dialogue.hideDialogue();


		

		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);

		// The quest changes happen right away, while the 1 s waits in End02 and End03 only finish
		// the visuals.
		Script.quest.setQuestFinished("main2_1", 8);

		ScriptShadows.add_exp(500);
		Script.quest.setQuestState("main2_7", 2);
		Script.quest.setQuestActive("main2_7", true);
		
		ScriptShadows.wait(1f, "dialogue_krenze_southgate", "End02");
	}
	public static void End02()
	{
		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");

		ScriptShadows.wait(1f, "dialogue_krenze_southgate", "End03");
	}
	public static void End03 ()
	{
		Script.dialogue.endDialogue(true);

		// Both aura names are disabled here: "fx_krenze_aura2" from Cutscene and "fx_krenze_aura".
		Script.fx.enableFX(false, "fx_krenze_aura2");

		// Control and cutscene skip come back only in the last step of the chain.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		
		ScriptShadows.disable_actor("ch1_h_krenze");
		Script.fx.enableFX(false, "fx_krenze_aura");

		ScriptShadows.autosave(false);
	}

	/// <summary>
	/// The popup is given 3 s, but Main03Empty is called after 2 s, so the popup is still showing
	/// for about 1 s of the next step.
	/// </summary>
	public static void BlindDemon01()
	{
		Script.quest.setQuestFinished("main2_15", 5);

		ScriptShadows.add_player_popup("#4567", 3f, VoiceoverManager.Priority.High, null, true);
		ScriptShadows.wait(2f, "dialogue_krenze_southgate", "Main03Empty");
	}

	public static void Main03Empty()
	{
		ScriptShadows.show_dialogue();

		ScriptShadows.follow_player();

		// These are separate ifs, not else-if, so each enabled name runs its own init and
		// question.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5060"); 

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Main04Empty"); 
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			// Both charity helper states give the same line "#5061"; any other case gives "#5064".
			// All three branches go to EndEmpty and skip Main04Empty.
			if(Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.dialogue_init("#100001", "#5061"); 

				// Add the dialogue question
				ScriptShadows.dialogue_add_question("#111", "EndEmpty"); 
			}
			else if(Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.dialogue_init("#100001", "#5061"); 

				// Add the dialogue question
				ScriptShadows.dialogue_add_question("#111", "EndEmpty"); 
			}
			else
			{
				ScriptShadows.dialogue_init("#100001", "#5064"); 

				// Add the dialogue question
				ScriptShadows.dialogue_add_question("#111", "EndEmpty"); 
			}
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5062"); 

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Main04Empty"); 
		}
	}

	public static void Main04Empty()
	{

		ScriptShadows.follow_player();

		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5063"); 
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5065"); 
		}

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "EndEmpty"); 

	}

	public static void EndEmpty()
	{
		// Unlike End, this ending has no timed chain: it ends the dialogue, finishes main2_6 at 7,
		// grants 1000 exp, activates main2_10 and saves, all in one call.
		Script.dialogue.endDialogue(true);

		Script.quest.setQuestFinished("main2_6", 7);

		ScriptShadows.add_exp(1000);
		Script.quest.setQuestActive("main2_10", true);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();

		ScriptShadows.autosave(false);
	}
}
