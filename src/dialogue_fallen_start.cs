/*
 * Plays the opening conversation of the Carissa encounter and then starts the boss fight. Start
 * picks an entry point from the demo mode or the current hero. Kalig and eria share Main01 and
 * then split into their own K_ and E_ lines, while archer takes the J_ line, and all three paths
 * meet at Main07. Each step names its successor through dialogue_add_question, except Main09 and
 * End, which use a timed wait. Main08 to Main10 bring carissa_enemy in while she is not hostile
 * and move her to her spawn box. End turns both Carissa actors on each other and raises the
 * barrier, the music and the quest state.
 */
using UnityEngine;

public static class dialogue_fallen_start {
	public static void Start() {
        ScriptShadows.follow_player();


        ScriptShadows.player_look_at("ch4_fep_carissaspawn_box");

        // The demo build jumps straight to Main10, which skips every hero line and Carissa's walk.
        // If no branch matches the current hero, no dialogue is initialised at all.
        if ( Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON ) {
            ScriptShadows.follow_player();
			ScriptShadows.dialogue_init( "#100000", "#11419" );
			ScriptShadows.dialogue_add_question( "#111", "Main10" );
        } else if ( ScriptShadows.is_player( "Kalig" ) ) {
			ScriptShadows.dialogue_init( "#100027", "#11400" );
			ScriptShadows.dialogue_add_question( "#111", "Main01" );
		} else if ( ScriptShadows.is_player( "eria" ) ) {
			ScriptShadows.dialogue_init( "#100001", "#11401" );
			ScriptShadows.dialogue_add_question( "#111", "Main01" );
		} else if ( ScriptShadows.is_player( "archer" ) ) {
            ScriptShadows.dialogue_init( "#100022", "#11410" );
            ScriptShadows.dialogue_add_question( "#111", "J_Main01" );
        }
    }

    public static void Main01() {
        ScriptShadows.follow_player();

		// Only Kalig and eria reach this step from Start, so these two branches cover every
		// caller.
		ScriptShadows.dialogue_init( "#100049", "#11402" );
		if ( ScriptShadows.is_player( "Kalig" ) ) {
			ScriptShadows.dialogue_add_question( "#111", "K_Main02" );
		} else if ( ScriptShadows.is_player( "eria" ) ) {
			ScriptShadows.dialogue_add_question( "#111", "E_Main02" );
		}
	}
    #region kalig
    public static void K_Main02() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100027", "#11403" );
        ScriptShadows.dialogue_add_question( "#111", "K_Main03" );
    }

    public static void K_Main03() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100049", "#11404" );
        ScriptShadows.dialogue_add_question( "#111", "K_Main04" );
    }

    public static void K_Main04() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100027", "#11405" );
        // Kalig's line rejoins the shared path here at Main06.
        ScriptShadows.dialogue_add_question( "#111", "Main06" );
    }

    public static void K_Main05() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100049", "#11406" );
        ScriptShadows.dialogue_add_question( "#111", "Main06" );
    }
    #endregion
    #region eria
    public static void E_Main02() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100001", "#11407" );
        ScriptShadows.dialogue_add_question( "#111", "E_Main03" );
    }

    public static void E_Main03() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init( "#100049", "#11408" );
        ScriptShadows.dialogue_add_question( "#111", "Main06" );
    }
    #endregion
    public static void Main06() {
        ScriptShadows.follow_player();
        // Kalig and eria reach Main06; the archer skips it and joins at Main07.
        ScriptShadows.dialogue_init("#100049", "#11409");
		ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    #region archer
    public static void J_Main01() {
         ScriptShadows.follow_player();
       
		ScriptShadows.dialogue_init("#100049", "#11411");
        ScriptShadows.dialogue_add_question("#111", "J_Main02");
    }

	public static void J_Main02() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#11412");
		ScriptShadows.dialogue_add_question("#111", "J_Main03");
	}
	
	public static void J_Main03() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11413");
		// A quest helper value of 2 picks each branch. If ch3kirihome, ch3kiricaptured and
		// ch3kirihateszaar are all 2, the path runs J_Kiri01, J_Kiri02, J_Kiri04, Main07. If
		// ch3kirihome is 2 but ch3kiricaptured is not, it runs J_Kiri01, J_Kiri03, Main07. If
		// ch3kirihome is not 2, it goes straight to Main07.
		if(Script.quest.getQuestHelperState("ch3kirihome") == 2) {
			ScriptShadows.dialogue_add_question("#111", "J_Kiri01");
		}
		else {
			ScriptShadows.dialogue_add_question("#111", "Main07");
		}
	}

	public static void J_Kiri01() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#11414");
		if(Script.quest.getQuestHelperState("ch3kiricaptured") == 2) {
			ScriptShadows.dialogue_add_question("#111", "J_Kiri02");
		}
		else {
			ScriptShadows.dialogue_add_question("#111", "J_Kiri03");
		}
	}

	public static void J_Kiri02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11415");
		if(Script.quest.getQuestHelperState("ch3kirihateszaar") == 2) {
			ScriptShadows.dialogue_add_question("#111", "J_Kiri04");
		}
		else {
			ScriptShadows.dialogue_add_question("#111", "Main07");
		}
	}

	public static void J_Kiri03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11417");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void J_Kiri04() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11416");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}
	#endregion
	public static void Main07() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#11418");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main08() {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100000", "#11419");
        ScriptShadows.dialogue_add_question("#111", "Main09");

		// making carissa enemy appear
		Script.actor.enableActor( true, "carissa_enemy" );
		// carissa_enemy appears but stays non-hostile until End sets her hostile.
		Script.actor.makeHostile( "carissa_enemy", false );
	}

    public static void Main09() {
        // Controls stay off during the 3-second wait and are turned back on in Main10.
        ScriptShadows.disable_controls();

        // dialog
        Script.dialogue.hideDialogue();

        // carissa_enemy ide na spawn, kamera ju sleduje
        Script.actor.moveTo( "carissa_enemy", "ch4_fep_carissaspawn_box" );
        // The camera follows her while moveTo walks her to the spawn box.
        ScriptShadows.follow_actor( "carissa_enemy" );

        // Main10 is reached by the timer, not by a dialogue choice.
        ScriptShadows.wait( 3.0f, "dialogue_fallen_start", "Main10" );
    }

    public static void Main10() {
        // a tu zase ukazeme dialog
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.follow_actor( "carissa_enemy" );
        ScriptShadows.player_look_at( "carissa_enemy" );
		
		// Teleporting the devourer AI to the spawn point
   		Script.actor.actorTeleport( "devourer_carissa", "ch4_fep_carissaspawn_box" );

        ScriptShadows.dialogue_init( "#100043", "#11433" );
        ScriptShadows.dialogue_add_question( "#111", "Main11" );        
    }

    public static void Main11() {
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11434");
		ScriptShadows.dialogue_add_question("#111", "Main12");
	} 
    
    public static void Main12() {
        ScriptShadows.follow_actor( "carissa_enemy" );

        ScriptShadows.dialogue_init( "#100043", "#11435" );
        ScriptShadows.dialogue_add_question( "#111", "End" );        
    }

    public static void End() {
        // thats all folks, ideme dalej !
        ScriptShadows.disable_save();
        Script.dialogue.endDialogue( true );

		Script.fx.spawnFX("fx_carissa_boss_barrier_spawner", "ch4_fep_carissabossfight_barrier_helper", "ch4_fep_carissa_barrier", false);
		ScriptShadows.create_obstacle("ch4_fep_carissabossfight_kolizia");
		MusicPlayer.Play("bossfight_carissa");
		// State 2 is set at the start of the fight; dialogue_fallen_fightswitch.Main04 later sets
		// it to 3.
		Script.quest.setQuestState("main4_1", 2);

		// Making both of the AIControllers hostile to each other.
		ScriptShadows.set_owner("devourer_carissa", "carissa_enemy");
		// Each actor's owner names the other one. dialogue_fallen_fightswitch later clears both
		// owners with an empty string.
		ScriptShadows.set_owner("carissa_enemy", "devourer_carissa");
		
		Script.actor.makeHostile("carissa_enemy", true);
		Script.actor.makeHostile("devourer_carissa", true);
		
		// Increasing their chase radius.
		Script.actor.setChaseRadius("carissa_enemy", 40f, 40f);
		Script.actor.setChaseRadius("devourer_carissa", 40f, 40f);
		
		// Setting the minimum health of both.
		Script.actor.setActorMinimumHealthPercentage( "carissa_enemy", 0.18f );
		Script.actor.setActorMinimumHealthPercentage( "devourer_carissa", 0.18f );
		
		// End02 runs one second later.
		ScriptShadows.wait(1.0f, "dialogue_fallen_start", "End02");
    }
	
	public static void End02() {
        ScriptShadows.set_owner( "carissa_devourer_fep", "h_carissaenemy_fep", 1 );
    }
}
