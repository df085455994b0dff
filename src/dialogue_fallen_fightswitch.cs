/*
 * Runs the switch in the Carissa fight: two dialogue lines, a timed soul cutscene, three more
 * lines, and then the AI takes over the fight. Each step names the next step by method name,
 * either through dialogue_add_question or through ScriptShadows.wait, so renaming a step method
 * breaks the chain. MainCutscene records whether gamepad lock-on was active in a static field, and
 * Main04 uses that flag to reapply lock-on, so those two must run in that order. The cutscene
 * swaps the player to the spirit and heals carissa. It then detaches both Carissa actors from
 * their owners and leaves only devourer_carissa enabled.
 */
using System.Collections;
using UnityEngine;

public static class dialogue_fallen_fightswitch {
	/// <summary>
	/// Only MainCutscene writes this and only Main04 reads it. Because it is static, it keeps its
	/// value between runs of this dialogue.
	/// </summary>
	private static bool m_manualTargetingWasActive = false;
	
    /// <summary>
    /// The camera and the facing target devourer_carissa in the dreamworld and carissa_enemy
    /// otherwise, whichever world the player is in.
    /// </summary>
    public static void Start() {
        if ( ScriptShadows.is_dreamworld() ) {
            ScriptShadows.follow_actor( "devourer_carissa" );
            ScriptShadows.look_at_player( "devourer_carissa" );
            ScriptShadows.player_look_at( "devourer_carissa" );
        } else {
            ScriptShadows.follow_actor( "carissa_enemy" );
            ScriptShadows.look_at_player( "carissa_enemy" );
            ScriptShadows.player_look_at( "carissa_enemy" );
        }

        ScriptShadows.dialogue_init( "#100043", "#11436" );
        ScriptShadows.dialogue_add_question( "#111", "Main01" );
    }

    public static void Main01() {
        ScriptShadows.dialogue_init( "#100043", "#11437" );
        ScriptShadows.dialogue_add_question( "#111", "MainCutscene" );
    }

    public static void MainCutscene() {
		// Captured before the cutscene changes the player and the camera, so Main04 can point
		// lock-on at the new target.
		m_manualTargetingWasActive = GamepadManualTargeting.Instance.IsLockingActive;
		SelectionDecal.Instance.Hide();

        // The cutscene runs as a coroutine so it can wait between steps. The dialogue chain
        // resumes only when the coroutine calls Carissa01 at its end.
        Game.DoCoroutine( SoulCutscene() );
    }

    public static IEnumerator SoulCutscene() {
        Script.dialogue.hideDialogue();

        // Both actors stop fighting during the cutscene. Main04 makes only devourer_carissa
        // hostile again.
        Script.actor.makeHostile( "devourer_carissa", false );
        Script.actor.makeHostile( "carissa_enemy", false );

        // zhasneme
        GuiFaderController.Instance.Fade( GuiFaderController.FadeType.GAME_TO_BLACK, 0.0f, 1.0f, null, null );

        yield return new WaitForSeconds( 1.0f );
        // The player switch and both teleports happen after the one-second wait that follows the
        // fade to black.
        ScriptShadows.switch_to_player( "spirit", false );
        Script.actor.actorTeleport( "devourer_carissa", "ch4_fep_carissadev_point" );
        Script.actor.actorTeleport( Game.player, "ch4_fep_player_soul_point" );

        // zapneme postavu, nastavime kameru
        ScriptShadows.enable_player( "carissa", true );
        ScriptShadows.heal_player( "carissa" );
        Script.camera.cameraFollow( "carissa_soul_helper" );
        Script.gui.setVisibilityFilmMod( true );

        yield return new WaitForSeconds( 0.5f );
        Script.actor.actorLookatPlayer("devourer_carissa");
        Script.actor.playerLookatActor("devourer_carissa");

        // rozsvietime
        GuiFaderController.Instance.Fade( GuiFaderController.FadeType.BLACK_TO_GAME, 0.0f, 1.0f, null, null );

        yield return new WaitForSeconds( 0.5f );
        // fx, animators
        Script.fx.spawnFX("fx_soul_eat_spawner", "ch4_fep_carissadev_point", false);
        // special_index is pulsed to 1 for 0.1 seconds and then set back to 0, with the special
        // animation speed multiplier at 0.55.
        Game.player.animator.SetInteger( "special_index", 1 );
        Game.player.SetAnimatorFloat( "special_speed_mult", 0.55f );

        yield return new WaitForSeconds( 0.1f );
        Game.player.animator.SetInteger( "special_index", 0 );

        yield return new WaitForSeconds( 1.4f );
        Game.player.animator.SetInteger( "special_index", 0 );

        Projectile proj = Script.fx.spawnFollowingProjectileFromHelper( ( Game.Instance.mapScript as ch4_fallen_eagle_pass_mapstart ).soulEatProjectile, "carissa_soul_helper", "soul_projectile_tohelper", 4.0f );
        // The camera follows the projectile instead of a character until cameraFollowPlayer below.
        Script.camera._cameraFollow( proj.gameObject );

        yield return new WaitForSeconds( 5.5f );
        // The waits add up to 1.0 + 0.5 + 0.5 + 0.1 + 1.4 + 5.5 = 9.0 seconds from the start of
        // the cutscene to this cleanup.
        Script.actor.setActorMinimumHealthPercentage("carissa_enemy", 0.0f);
        Script.actor.setActorMinimumHealthPercentage("devourer_carissa", 0.0f);
        // Clearing both owners undoes the mutual owners set in dialogue_fallen_start.End.
        // Disabling carissa_enemy leaves only devourer_carissa in the fight.
        ScriptShadows.set_owner( "devourer_carissa", string.Empty );
        ScriptShadows.set_owner( "carissa_enemy", string.Empty );
        Script.actor.enableActor( false, "carissa_enemy" );
        Script.actor.enableActor( true, "devourer_carissa" );

        Script.gui.setVisibilityFilmMod( false );
        Script.camera.cameraFollowPlayer();

        Carissa01();
    }

	public static void Carissa01() {
		// Needed because SoulCutscene hid the dialogue when it started.
		ScriptShadows.show_dialogue();
		ScriptShadows.dialogue_init("#100043", "#11438");
		ScriptShadows.dialogue_add_question("#111", "Carissa02");
	}
	
	public static void Carissa02() {
        ScriptShadows.dialogue_init( "#100043", "#11439" );
        ScriptShadows.dialogue_add_question( "#111", "Carissa03" );
    }

	public static void Carissa03() {
		ScriptShadows.dialogue_init("#100000", "#11440");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}
	
    public static void Main04() {
		// Lock-on is reapplied only if the player had it before the cutscene. It targets
		// devourer_carissa because carissa_enemy is now disabled.
		if(m_manualTargetingWasActive) {
			GamepadManualTargeting.Instance.SetTarget(Script.actor.getActor("devourer_carissa"));
			SelectionDecal.Instance.SetTarget(Script.actor.getActor("devourer_carissa"));
		}
		
        // v tomto bode preberie kontrolu AI a BT
        Script.dialogue.endDialogue( true ); // skryje dialog, ale ovladanie to neriesi (to sa deje v scripte teraz)
        // World switching stays blocked from here on; this file never turns it back on.
        Game.canSwitchWorlds = false;
        Script.actor.makeHostile( "devourer_carissa", true );
        // Moves main4_1 from the state 2 that dialogue_fallen_start.End set when the fight began.
        Script.quest.setQuestState( "main4_1", 3 );
        Script.actor.setActorMinimumHealthPercentage( "carissa_enemy", 0.0f );

        // vypnutie pouzivania skillov
        AIController devourer_carissa = Script.actor.getActor( "devourer_carissa" ) as AIController;
        
		// The Unity bool test also skips an actor that is missing or is not an AIController. Null
		// skill slots are skipped, and every other skill gets a cast chance of zero.
		if ( devourer_carissa ) {
            for ( int i = 0; i < devourer_carissa.skills.list.Count; ++ i ) {
                if ( devourer_carissa.skills.list[ i ] != null ) {
                    devourer_carissa.skills.list[ i ].castChance = 0.0f;
                }
            }
        }

        // End02 runs 2 seconds later and queues two player popups, each with its own duration.
        ScriptShadows.wait( 2.0f, "dialogue_fallen_fightswitch", "End02" );
    }

    public static void End02() {
        ScriptShadows.add_player_popup( "#11441", 2.0f );
        ScriptShadows.add_player_popup( "#11442", 3.0f );
    }

    public static void End03() {
        ScriptShadows.add_player_popup( "#11442", 3.0f );
    }
}
