/*
 * Runs a scripted scene with Krenze in two halves. First, a talk brings Carissa in, closes the
 * gate and ends in End by starting a fight in which Carissa and her devourer attack Krenze.
 * Second, a cutscene stops that fight and hands over to the dialogue_krenze_main2 dialogue. Each
 * step is a static method that ends by naming the next one, either as a dialogue answer through
 * dialogue_add_question or as a timed call through ScriptShadows.wait with this class name. Sales
 * builds skip Main09 and the fight and go from MoveCarissa straight to the cutscene. castingFx
 * carries the casting effect from End into Cutscene02, which fades it out and replaces it.
 */
using UnityEngine;

public class dialogue_krenze_start4{
	/// <summary>
	/// End spawns this effect on Krenze, and Cutscene02 fades it and reuses the field for the
	/// vortex effect. It stays null when End never ran, as on the sales path.
	/// </summary>
	public static FX castingFx;
	public static FX chainsFx;
	private static float Krenze_CastTime = 40f;
	
	public static void Start(){
		
		
		// Saving stays off for the whole scene, because nothing in this class turns it back on.
		ScriptShadows.disable_save();
		ScriptShadows.follow_player();
		ScriptShadows.player_look_at( "ch1_h_krenze" );
		Script.actor.actorLookatPlayer( "ch1_h_krenze" );
		
		// The speaker and opening line depend on which character the player uses. If the player is
		// none of these three, no dialogue is set up and Main01 is never offered.
		if ( ScriptShadows.is_player( "Kalig" ) ){
			ScriptShadows.dialogue_init( "#100027" , "#3630" );
			ScriptShadows.dialogue_add_question( "#111" , "Main01" );
		}
		if ( ScriptShadows.is_player( "eria" ) ){
			ScriptShadows.dialogue_init( "#100001" , "#3631" );
			ScriptShadows.dialogue_add_question( "#111" , "Main01" );
		}
		if ( ScriptShadows.is_player( "archer" ) ){
			ScriptShadows.dialogue_init( "#100022" , "#3632" );
			ScriptShadows.dialogue_add_question( "#111" , "Main01" );
		}	
	}
	
	public static void Main01(){	
		// Carissa and her devourer appear here but stay non-hostile until End makes them hostile.
		Script.actor.enableActor(true,"carissa_ai");
		Script.actor.enableActor(true,"devourer_carissa");
		Script.actor.makeHostile("devourer_carissa",false);
		Script.actor.makeHostile("carissa_ai",false);
		ScriptShadows.look_at_player( "ch1_h_krenze" );
		ScriptShadows.follow_actor( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100005" , "#3633" );
		ScriptShadows.dialogue_add_question( "#111" , "Main02" );
	}
	
	public static void Main02(){
		// Main02 to Main05 move the camera between the player and Krenze in step with the speaker
		// id of each line.
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init( "#100000" , "#3634" );
		ScriptShadows.dialogue_add_question( "#111" , "Main03" );
	}
	
	public static void Main03(){
		ScriptShadows.follow_actor( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100005" , "#3635" );
		ScriptShadows.dialogue_add_question( "#111" , "Main04" );
	}
	
	public static void Main04(){
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init( "#100000" , "#3636" );
		ScriptShadows.dialogue_add_question( "#111" , "Main05" );
	}
	
	public static void Main05(){
		ScriptShadows.follow_actor( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100005" , "#3637" );
		ScriptShadows.dialogue_add_question( "#111" , "Main06" );
	}
	
	public static void Main06(){
		ScriptShadows.follow_actor( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100042" , "#3638" );
		ScriptShadows.dialogue_add_question( "#111" , "Carissa01" );
		Script.fx.enableFX(false,"krenze_aura");
	}
	
	public static void Carissa01(){
		// Controls and the dialogue box stay off during Carissa's entrance. Main07 restores both
		// after two waits, 1 s here plus 1.8 s in Main07Gate, about 2.8 s in all.
		ScriptShadows.disable_controls();
        Script.dialogue.hideDialogue();
		ScriptShadows.move_to( "carissa_ai" , "h_carissa_dialogpoint" );
		ScriptShadows.follow_actor( "carissa_ai" );
		Script.fx.spawnFXOnActor( "carrissa_appear_fx_spawner" , "carissa_ai" , false );
		ScriptShadows.wait( 1f , "dialogue_krenze_start4" , "Main07Gate" );
	}
	
	public static void Main07Gate(){
		ScriptShadows.player_look_at( "carissa_ai" );
		ScriptShadows.look_at( "ch1_h_krenze" , "carissa_ai" );
		ScriptShadows.wait( 1.8f , "dialogue_krenze_start4" , "Main07" );
	}
	
	public static void Main07(){
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.follow_actor( "carissa_ai" );
		ScriptShadows.player_look_at( "carissa_ai" );
		ScriptShadows.look_at( "ch1_h_krenze" , "carissa_ai" );
		// The obstacle and the closing animations shut the iron gate before the talk with Carissa
		// goes on.
		ScriptShadows.create_obstacle( "ch1_h_irongate_kolizia" );
		Script.fx.spawnFX("iron_gate_open_fx_spawner","gate_a_r",false);
		Helper gate_a_r = Script.getHelper("gate_a_r");
		// Each gate half is looked up and checked on its own, so a missing helper or animator
		// skips only that half's animation.
		if(gate_a_r)
		{
			ObjectAnimator oar = gate_a_r.GetComponent<ObjectAnimator>();
			if(oar)
			   oar.PlayAnimation("close",true);
		}
		Helper gate_a_l = Script.getHelper("gate_a_l");
		if(gate_a_l)
		{
			ObjectAnimator oar = gate_a_l.GetComponent<ObjectAnimator>();
			if(oar)
			   oar.PlayAnimation("close",true);
		}

		ScriptShadows.dialogue_init( "#100043" , "#3639" );
		ScriptShadows.dialogue_add_question( "#111" , "Main08" );

	}
	
	public static void Main08(){
		ScriptShadows.follow_actor( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100042" , "#3640" );
		// Sales builds skip Main09 and go straight to MoveCarissa.
		if(Game.demo_mode==Game.GAME_MODE.SALES_BUILD){
			ScriptShadows.dialogue_add_question( "#111" , "MoveCarissa" );
		}
		else{
			ScriptShadows.dialogue_add_question( "#111" , "Main09" );
		}
	}
	
	public static void Main09(){
		ScriptShadows.look_at_player( "ch1_h_krenze" );
		ScriptShadows.dialogue_init( "#100042" , "#3641" );
		ScriptShadows.dialogue_add_question( "#111" , "MoveCarissa" );
	}
	
	public static void MoveCarissa(){
		// In a sales build the fight from End never starts. After the fade, Krenze's casting
		// trigger fires at 0.8 s and the cutscene starts at 1 s, without going through Start_2.
		if(Game.demo_mode==Game.GAME_MODE.SALES_BUILD){
			Script.dialogue.hideDialogue();
			ScriptShadows.fade_in(0f,1);
			ScriptShadows.wait(0.8f, "dialogue_krenze_start4", "SalesDemoKrenzeCs" );
			ScriptShadows.wait(1f, "dialogue_krenze_start4", "Cutscene01Start" );
		}
		else{
			End();
		}
	}
	
	public static void SalesDemoKrenzeCs(){
		Script.actor.setTrigger("ch1_h_krenze","MagicLoopStart");
	}
	
	public static void End(){
		// Turns the talk into the defend-Krenze fight: it starts Krenze's casting, ends the
		// dialogue, sets the quest, and points Carissa and her devourer at Krenze.
		ScriptShadows.look_at( "ch1_h_krenze" , "carissa_ai" );
		Script.actor.setTrigger( "ch1_h_krenze" , "MagicLoopStart" );
		ScriptShadows.start_particle( "fx_spellball01" );
		MusicPlayer.Play("defend_krenze");
		
		ScriptShadows.heal_players();
        ScriptShadows.revive_players(false);	
		
		Script.dialogue.endDialogue( true );
        GuiMain.Instance.disableMenuOpening = false;
		Script.quest.setQuestHelperState("main1",6);
		Script.quest.setQuestState( "main1_6" , 2 );
		Script.quest.setQuestActive( "main1_6" , true );
		
		Script.actor.makeHostile("carissa_ai",true);
		Script.actor.makeHostile("devourer_carissa",true);
		
		// These are health floors given as fractions: Carissa and the devourer stop at 10% and
		// Krenze at 90%, so with 1000 maximum health Krenze keeps at least 900.
		Script.actor.setActorMinimumHealthPercentage("carissa_ai",0.1f);
		Script.actor.setActorMinimumHealthPercentage("ch1_h_krenze",0.9f);
		Script.actor.setActorMinimumHealthPercentage("devourer_carissa",0.1f);
		
		// The mask holds only the bit for the npc layer; if that layer were 8, the mask would be
		// 1<<8 = 256.
		Script.actor.setAttackMask("carissa_ai",1<<LayerMask.NameToLayer("npc"));
		Script.actor.setAttackMask("devourer_carissa",1<<LayerMask.NameToLayer("npc"));

		Script.actor.attackTarget("carissa_ai","ch1_h_krenze");
		Script.actor.attackTarget("devourer_carissa","ch1_h_krenze");
		
		Script.quest.setQuestHelperState("ch1_h_carrisa_incant_progress",0);
		Script.quest.setQuestCounter("main1_6",2,0,4);
		Script.getHelper("carissa_proxy").GetComponent<ch1_h_carissa_proxy>().ResetCounter();
		
		
		// The effect is moved to Krenze's ItemA1 body marker and parented to him, so it moves with
		// him until Cutscene02 fades it.
		castingFx = Script.fx.spawnFX("spellball_casting_spawner","fx_spawn_place_casting",false);
		castingFx.transform.position = (Script.actor.getActor("ch1_h_krenze").GetBodyMarker(Actor.BodyMarker.ItemA1).position); 
		castingFx.transform.parent = Script.actor.getActor("ch1_h_krenze").transform; 
		
		((AIController)(Script.actor.getActor("ch1_h_krenze"))).canInteract = false;
	}
	
	public static void Start_2(){
		// The cutscene plays only when the ch1carissafight_playeralive helper state is below 3;
		// from 3 up, this method does nothing.
		if ( Script.quest.getQuestHelperState( "ch1carissafight_playeralive" ) < 3 ){
			ScriptShadows.heal_players();
			ScriptShadows.revive_players(false);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			// PlayerLookAtCarissa is passed as the callback for the move, while the cutscene
			// itself starts on a separate 1 s timer.
			Script.actor.movePlayerTo( "player_end_position" , PlayerLookAtCarissa , true , true );
			ScriptShadows.wait( 1f , "dialogue_krenze_start4" , "Cutscene01Start" );
		}
	}
	public static void PlayerLookAtCarissa(){
		ScriptShadows.player_look_at( "carissa_ai" );
	}
	public static void Cutscene01Start(){	
		ScriptShadows.player_look_at( "carissa_ai" );
		// If each wait counts from its own call, Cutscene02 runs about 2.2 s after this line and
		// Cutscene03 about 3.7 s after it. The camera swing to Carissa at 4 s therefore lands
		// during Cutscene03.
		Script.camera.cameraTransition( "ch1_h_krenze" , 1f , 2f , 1f , 1f , true , false , true , IsometricCamera.TransitionMode.Default , IsometricCamera.TransitionFlags.HandyCamEffect );
		ScriptShadows.wait( 4f , "dialogue_krenze_start4" , "LookAtCarissa" );
		Script.gui.setVisibilityFilmMod( true , true );
		Script.cutscene.isCutscene = true;
		// Making both attackers non-hostile again stops the fight that End started.
		Script.actor.makeHostile("carissa_ai",false);
		Script.actor.makeHostile("devourer_carissa",false);
		MusicPlayer.Play("common");
		Script.fx.spawnFXOnActor("defending_krenze_done_fx_spawner","ch1_h_krenze",false);
		ScriptShadows.look_at_player( "carissa_ai" );
		ScriptShadows.look_at_player( "devourer_carissa" );
		ScriptShadows.look_at( "ch1_h_krenze" , "carissa_ai" );
		Script.actor.actorLookatActor("ch1_h_krenze","carissa_ai");
		ScriptShadows.player_look_at( "carissa_ai" );
		Script.actor.playerLookatActor("carissa_ai");
		ScriptShadows.add_actor_popup( "ch1_h_krenze" , "#3650" , 2f );
		ScriptShadows.wait( 1.2f , "dialogue_krenze_start4" , "Cutscene02_switch" );
	}
	
	public static void LookAtCarissa(){
		Script.camera.cameraTransition( "carissa_ai" , 1f , 2f , 1f , 1f , true , false , true , IsometricCamera.TransitionMode.Default , IsometricCamera.TransitionFlags.HandyCamEffect );
	}
	public static void Cutscene02_switch(){

		Script.actor.playerLookatActor("carissa_ai");
		ScriptShadows.wait( 1f , "dialogue_krenze_start4" , "Cutscene02" );
	}
	
	public static void Cutscene02(){
		
		Script.actor.actorLookatActor("ch1_h_krenze","carissa_ai");
		Script.actor.setTrigger( "ch1_h_krenze" , "MagicLoopToFreeze" );
		// castingFx is null when End never ran, as on the sales path, hence the check. The old
		// effect fades over 3 s while the vortex takes its place in the same field.
		if ( castingFx != null ) castingFx.FadeOut( FX.ComponentMask.All , 3f );
		Helper help = Script.getHelper( "fx_spawn_place_vortex" );
		castingFx = Script.fx.spawnFX( "spellball_casting_vortex" , help.transform.position , help.transform.rotation );
		Actor krenze = Script.actor.getActor("ch1_h_krenze");
		castingFx.transform.position = (krenze.GetBodyMarker(Actor.BodyMarker.ItemA1).position); 
		castingFx.transform.parent = krenze.transform; 
		// Krenze is turned in 2D to face Carissa, using the direction from his position to hers.
		AIController kc = krenze as AIController;
		kc.Face2D( Utils.DirectionTo(kc.transform.position , Script.actor.getActor("carissa_ai").transform.position));

        // In the dreamworld the chains go on the devourer, otherwise on Carissa.
        if (Game.isDreamworld) {
            chainsFx = Script.fx.spawnFXOnActor("spellball_casting_vortex_carissa", "devourer_carissa", false);
        } else {
            chainsFx = Script.fx.spawnFXOnActor("spellball_casting_vortex_carissa", "carissa_ai", false);
        }
		
		ScriptShadows.wait( 1.5f , "dialogue_krenze_start4" , "Cutscene03" );
	}
	
	public static void Cutscene03(){
		// Outside the dreamworld the player is switched to the spirit character, and Cutscene08
		// switches back.
		if ( ScriptShadows.is_dreamworld() == false ){
			ScriptShadows.switch_to_player( "spirit" , false );
		}
		ScriptShadows.look_at_player( "soul_eater_npc" );
		ScriptShadows.wait( 2.5f , "dialogue_krenze_start4" , "Cutscene04" );
	}
	
	public static void Cutscene04(){
		// This step only adds a 0.1 s delay before Cutscene05.
		ScriptShadows.wait( .1f , "dialogue_krenze_start4" , "Cutscene05" );
	}
	
	public static void Cutscene05(){
		ScriptShadows.start_particle( "198 OUTLAW_energycharge05_explo" );
		
		// Cutscene05 hands on to Cutscene07, which waits 3 s more before Cutscene08.
		ScriptShadows.wait( 2.5f , "dialogue_krenze_start4" , "Cutscene07" );
	}
	
	
	public static void Cutscene07(){
		ScriptShadows.wait( 3f , "dialogue_krenze_start4" , "Cutscene08" );
	}
	
	public static void Cutscene08(){
		ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
		// Both branches switch to the main character: always in the dreamworld, otherwise only
		// when the main character is not already active.
		if ( ScriptShadows.is_dreamworld() ){
			ScriptShadows.switch_to_main_char();
		}else if ( ScriptShadows.is_main_character_active() == false ){
			ScriptShadows.switch_to_main_char();
		}
		
		Script.gui.setVisibilityFilmMod( false , true );
		Script.cutscene.isCutscene = false;
		// Control, skipping and the normal view are restored before dialogue_krenze_main2 takes
		// over.
		ScriptShadows.start_dialogue( "dialogue_krenze_main2" , true );
	}

}
