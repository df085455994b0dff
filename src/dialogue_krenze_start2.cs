using UnityEngine;

public class dialogue_krenze_start2
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{
		// Each step faces the player and camera at Krenze again, so the shot holds while the box
		// changes.
		ScriptShadows.player_look_at("ch1_h_krenze");
		ScriptShadows.follow_actor("ch1_h_krenze");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4300"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main01"); 
	}

	public static void Main01()
	{
		ScriptShadows.player_look_at("ch1_h_krenze");
		ScriptShadows.follow_actor("ch1_h_krenze");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4301"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main02"); 
	}

	public static void Main02()
	{		
		ScriptShadows.player_look_at("ch1_h_krenze");
		ScriptShadows.follow_actor("ch1_h_krenze");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4302"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main03"); 	
	}	

	public static void Main03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4303"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main04"); 	
	}	

	public static void Main04()
	{
		ScriptShadows.follow_player();	

		// Each active hero gets their own line and reply step. All three reply steps come back to
		// Main05.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100027", "#4304"); 

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Kalig01"); 	
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100001", "#4306"); 

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Eria01"); 	
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100022", "#4308"); 

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Jasker01"); 	
		}

		
	}	

	public static void Kalig01()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4305"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main05"); 	
	}	

	public static void Eria01()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4307"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main05"); 	
	}	

	public static void Jasker01()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4309"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main05"); 	
	}	



	public static void Main05()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4310"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main06"); 	
	}	

	public static void Main06()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4311"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Main07"); 	
	}

	public static void Main07()
	{		
		ScriptShadows.follow_actor("ch1_h_krenze");	

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100042", "#4312"); 

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End"); 	

		// main2_1 is set and activated with the last line, before End runs.
		Script.quest.setQuestState("main2_1", 2);
		Script.quest.setQuestActive("main2_1", true);
	}

	public static void End ()
	{
	
		Script.dialogue.hideDialogue();

		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);		
		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");	

		ScriptShadows.wait(1f, "dialogue_krenze_start2", "End02");
	}
	public static void End02()
	{
		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");
		
		// The 1.5 second fade matches the 1.5 second wait, so the actor is invisible by End03.
		Script.actor.fadeOut("ch1_h_krenze", 1.5f);
		
		ScriptShadows.wait(1.5f, "dialogue_krenze_start2", "End03");
	}
	public static void End03 ()
	{
		// The dialogue ends only after controls and skip are back on. The actor is disabled after
		// the fade.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();

		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_actor("ch1_h_krenze");

		ScriptShadows.autosave(false);
	}
}
