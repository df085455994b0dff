using UnityEngine;

// class dialogue_zaar_cage_Class
public class dialogue_zaar_cage
{
	#region Global variables

	#endregion // Global variables

	// Start from here
	public static void Start()
	{
	

		// Saving stays off until a later scene turns it back on. dialogue_zaar_endbattle calls
		// enable_save.
		ScriptShadows.disable_save();

		ScriptShadows.follow_player();

		ScriptShadows.player_look_at("zaar_npc");

		ScriptShadows.look_at_player("zaar_npc");
	
		// Each hero gets a separate chain. Kalig and eria have two Zaar lines, the archer
		// alternates over nine steps.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100027", "#4320");

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Kalig01");
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100001", "#4323");

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Eria01");
		}

		if(ScriptShadows.is_enabled_player("archer"))
		{
			// Init a dialogue to say
			ScriptShadows.dialogue_init("#100022", "#4327");

			// Add the dialogue question
			ScriptShadows.dialogue_add_question("#111", "Jasker01");
		}

	}

	public static void Kalig01()
	{	

		ScriptShadows.player_look_at("zaar_npc");
		ScriptShadows.look_at_player("zaar_npc");

		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4321");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Kalig02");
	}

	public static void Kalig02()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4322");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End");
	}




	public static void Eria01()
	{	
		ScriptShadows.follow_player();

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100001", "#4324");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Eria02");
	}

	public static void Eria02()
	{	

		ScriptShadows.player_look_at("zaar_npc");
		ScriptShadows.look_at_player("zaar_npc");

		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4325");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Eria03");
	}

	public static void Eria03()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4326");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void Jasker01()
	{	
		ScriptShadows.follow_player();

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100022", "#4328");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker02");
	}

	public static void Jasker02()
	{	
		ScriptShadows.player_look_at("zaar_npc");
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4329");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker03");
	}

	public static void Jasker03()
	{	
		ScriptShadows.follow_player();

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100022", "#4330");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker04");
	}

	public static void Jasker04()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4331");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker05");
	}

	public static void Jasker05()
	{	
		ScriptShadows.follow_player();

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100022", "#4332");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker06");
	}

	public static void Jasker06()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4333");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker07");
	}

	public static void Jasker07()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4334");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker08");
	}

	public static void Jasker08()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4335");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "Jasker09");
	}

	public static void Jasker09()
	{	
		ScriptShadows.follow_actor("zaar_npc");

		// Init a dialogue to say
		ScriptShadows.dialogue_init("#100049", "#4336");

		// Add the dialogue question
		ScriptShadows.dialogue_add_question("#111", "End");

		// main2_1 moves to state 3 only on the archer's path. The other heroes' chains do not set
		// it.
		Script.quest.setQuestState("main2_1", 3);
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// The 1 second fade starts with controls locked. The 2 second wait lets the screen go
		// fully dark before the teleports.
		ScriptShadows.fade_in(0, 1);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait(2f, "dialogue_zaar_cage", "FadeOut");
	}

	public static void FadeOut()
	{
		// Everyone is moved while the screen is dark, so the jump to the arena is never seen.
		ScriptShadows.teleport_player("ch1_nc_arenabox_player");
		ScriptShadows.teleport_to("zaar_npc", "ch1_nc_arenabox_zaar");
		ScriptShadows.teleport_to("nomad_npc01", "ch1_nc_arenabox_bodyguard01");
		ScriptShadows.teleport_to("nomad_npc02", "ch1_nc_arenabox_bodyguard02");
		ScriptShadows.teleport_to("nomad_npc03", "ch1_nc_arenabox_bodyguard03");

		// nomad_npc04 is set to follow and not hostile, so it walks with the party instead of
		// fighting.
		Script.actor.setAiType("nomad_npc04", AIController.AIType.Following);
		Script.actor.makeHostile("nomad_npc04", false);

		ScriptShadows.player_look_at("zaar_npc");
		ScriptShadows.look_at_player("zaar_npc");

	    ScriptShadows.look_at("ch1_h_krenze_real", "zaar_npc");

		ScriptShadows.look_at_player("nomad_npc01");
		ScriptShadows.look_at_player("nomad_npc02");
		ScriptShadows.look_at_player("nomad_npc03");
		ScriptShadows.look_at_player("nomad_npc04");

		Script.playHelperAnimation("th_cage_01_left", "open");
		Script.playHelperAnimation("th_cage_01_right", "open");

		Script.playHelperAnimation("th_cage_02_left", "open");
		Script.playHelperAnimation("th_cage_02_right", "open");

		// The obstacle and the closed door together lock the arena. Both are removed in
		// dialogue_zaar_endbattle.
		ScriptShadows.create_obstacle("arena_kolizia");

		// The door is closed through its ObjectAnimator directly, passing true as the second
		// argument.
		Game.Instance.GetHelper("arenadoor").GetComponent<ObjectAnimator>().PlayAnimation("close", true);

		ScriptShadows.fade_out(0, 1);
		ScriptShadows.wait(2f, "dialogue_zaar_cage", "Dialogue");
	}

	public static void Dialogue()
	{
		// Control is handed back before the next dialogue starts. Kalig and eria share the same
		// interlude.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.start_dialogue("dialogue_zaar_inter_eviakalig", true);
		}

		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.start_dialogue("dialogue_zaar_inter_eviakalig", true);
		}
		
		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.start_dialogue("dialogue_zaar_inter_jasker", true);
		}
	}
}
