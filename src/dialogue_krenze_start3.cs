/// <summary>
/// Runs a scripted conversation with Krenze as a chain of static steps: each step sets the camera
/// target, shows a line and adds an answer naming the next method, so the player's answer drives
/// Start through Main01 to Main03 and then End. Start also advances quest state and grants
/// experience. From End onward, timed waits call later methods by name: Krenze triggers magic,
/// spawns an effect, fades out, is teleported, fades back in and the active player barks a closing
/// line.
/// </summary>
public class dialogue_krenze_start3 {
	public static void Start ()	{
		ScriptShadows.follow_actor( "ch1_h_krenze_real" );
		
		ScriptShadows.dialogue_init( "#100042", "#5243" );
		ScriptShadows.dialogue_add_question( "#111", "Main01" );
		
		// Quest progress and the 1500 experience are applied at the opening line, before any
		// answer is chosen.
		Script.quest.setQuestState( "main2_7", 5 );
		Script.quest.setQuestHelperState( "ch2oasis", 2 );
		ScriptShadows.add_exp(1500);
	}
	

	public static void Main01() {
		ScriptShadows.follow_player();
		
		// The three checks are independent, so each enabled player among them gets its own
		// dialogue_init call, and none runs if none is enabled.
		if( ScriptShadows.is_enabled_player( "Kalig" ) )	{
			ScriptShadows.dialogue_init( "#100027", "#5244" );
		}
		if( ScriptShadows.is_enabled_player( "eria" ) )	{
			ScriptShadows.dialogue_init( "#100001", "#5245" );
		}
		if( ScriptShadows.is_enabled_player( "archer" ) )	{
			ScriptShadows.dialogue_init( "#100022", "#5246" );
		}
		ScriptShadows.dialogue_add_question( "#111", "Main02" );
	}

	public static void Main02() {
		ScriptShadows.follow_actor( "ch1_h_krenze_real" );
		ScriptShadows.dialogue_init( "#100042", "#5247" );
		ScriptShadows.dialogue_add_question( "#111", "Main03" );
	}
	
	public static void Main03() {
		ScriptShadows.follow_actor( "ch1_h_krenze_real" );
		ScriptShadows.dialogue_init( "#100042", "#5248" );
		ScriptShadows.dialogue_add_question( "#111", "End" );
	}
	
	public static void End() {
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_interaction( "ch2_o_travelpoint_bsp" );
        // wait takes this class name and a method name as strings, so both must match the
        // declarations here.
        ScriptShadows.wait(0.2f, "dialogue_krenze_start3", "End02");
	}
    
    public static void End02() {
		Script.actor.setTrigger( "ch1_h_krenze_real", "MagicStart" );
		Script.fx.spawnFX("fx_krenze_spawn_spawner", "ch2_oa_krenzebox_start", false);
        // Both timers start together: the fade-out begins at 0.5 s and lasts 1.0 s, finishing at
        // 1.5 s, before End03 runs at 1.8 s.
        ScriptShadows.wait(0.5f, "dialogue_krenze_start3", "EndFadeKrenze");
        ScriptShadows.wait(1.8f, "dialogue_krenze_start3", "End03");
	}
    
    public static void EndFadeKrenze() {
        Script.actor.fadeOut("ch1_h_krenze_real", 1.00f);
    }
	
	public static void End03() {
		Script.dialogue.endDialogue( true );
		// Krenze is moved while faded out, then faded back in over 0.5 s at the new spot.
		Script.actor.actorTeleport( "ch1_h_krenze_real", "ch2_oa_playerbox_awake" );
		Script.actor.fadeIn("ch1_h_krenze_real", 0.5f);
		ScriptShadows.enable_save();
        ScriptShadows.wait(1f, "dialogue_krenze_start3", "EndBark");
	}
    
    public static void EndBark() {
		ScriptShadows.follow_player();
		if( ScriptShadows.is_enabled_player( "Kalig" ) )	{
			
			// Same per-player choice as in Main01, shown here as popups instead of dialogue lines.
			ScriptShadows.add_player_popup( "#5249", 2, VoiceoverManager.Priority.High, null, true );
		}
		if( ScriptShadows.is_enabled_player( "eria" ) )	{
			ScriptShadows.add_player_popup( "#5250", 2, VoiceoverManager.Priority.High, null, true );
		}
		if( ScriptShadows.is_enabled_player( "archer" ) )	{
			ScriptShadows.add_player_popup( "#5251", 2, VoiceoverManager.Priority.High, null, true );
		}
    }

	
}
