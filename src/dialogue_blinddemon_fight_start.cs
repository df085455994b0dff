/*
 * Stages the blind demon's entrance and the talk before its boss fight. Start hides the dialogue
 * box and hands SpawnBlindDemon to Game.DoCoroutine, which spends 2.5 seconds in timed steps
 * moving the camera, bringing the demon in at blind_demon_point and placing the player, then calls
 * Start01 to reopen dialogue. Each later method queues the next one as the handler of its answer,
 * so every branch runs on to End, which starts the fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class dialogue_blinddemon_fight_start {

	public static void Start() {
		Script.dialogue.hideDialogue();
		Game.DoCoroutine( SpawnBlindDemon() );
	}
	
	/// <summary>
	/// The waits are 0.5, 0.5, 0.5 and 1 seconds. The demon is teleported, enabled and given its
	/// start position before fadeIn, so it fades in at the point. The camera switches to the demon
	/// only after the player has been sent to blind_demon_player_point.
	/// </summary>
	public static IEnumerator SpawnBlindDemon() {
		yield return new WaitForSeconds( .5f);
		Script.camera.cameraFollowRaw( "blind_demon_point", 20, 8, 1, -45);
		yield return new WaitForSeconds( .5f);
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner", "blind_demon_point", false);
		Script.actor.actorTeleport("ch6_blind_demon", "blind_demon_point");
		Script.actor.enableActor( true, "ch6_blind_demon");
		Script.actor.setStartPosition( "ch6_blind_demon", "blind_demon_point");
		Script.actor.fadeIn( "ch6_blind_demon", 1);
		yield return new WaitForSeconds( .5f);
		Script.actor.movePlayerTo("blind_demon_player_point", null, false, true);
		yield return new WaitForSeconds( 1);
		Script.camera.cameraFollowRaw( "ch6_blind_demon", 3, 8, 1, -45);
		
		
		Start01();
	}
	
	public static void Start01() {
		Script.dialogue.showDialogue();
		ScriptShadows.follow_actor("ch6_blind_demon");
		ScriptShadows.dialogue_init("#100045", "#707");
		// When quest helper ch3sparenemek is 2, the only choice leads through Nemek01 and Nemek02,
		// which then offer the same three answers as the else branch. The second argument strings
		// equal method names in this class.
		if ( Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			ScriptShadows.dialogue_add_question ("#111", "Nemek01");
		}
		else {
			ScriptShadows.dialogue_add_question ("#731", "Vengeance");	
			ScriptShadows.dialogue_add_question ("#732", "TakeBack");	
			ScriptShadows.dialogue_add_question ("#733", "Surrender01");		
		}
	}	
	
	public static void Nemek01() {
		ScriptShadows.follow_actor("ch6_nemek");
		ScriptShadows.dialogue_init_add_question("#100041", "#724", "#111", Nemek02);
	}
	
	public static void Nemek02() {
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_nemek");
		ScriptShadows.dialogue_init("#100027", "#730");
		ScriptShadows.dialogue_add_question ("#731", "Vengeance");	
		ScriptShadows.dialogue_add_question ("#732", "TakeBack");	
		ScriptShadows.dialogue_add_question ("#733", "Surrender01");	
	}
	
	public static void Vengeance() {
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100027", "#734", "#111", Finish01);
	}
	
	public static void TakeBack() {
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100027", "#735", "#111", Finish01);
	}
	
	public static void Surrender01() {
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100027", "#736", "#111", Surrender02);
	}
	
	public static void Surrender02() {
		ScriptShadows.follow_actor("ch6_blind_demon");
		Script.actor.actorLookatPlayer("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100045", "#708", "#111", Surrender03);
	}
	
	public static void Surrender03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#737", "#111", Finish01);
		// Mercy is raised only on this surrender route, after Finish01 has been queued as the next
		// step.
		Script.karma.increaseMercy();
	}
	
	public static void Finish01() {
		ScriptShadows.follow_actor("ch6_blind_demon");
		Script.actor.actorLookatPlayer("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100045", "#709", "#111", Finish02);
	}
	
	public static void Finish02() {
		ScriptShadows.follow_actor("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100045", "#710", "#111", Finish03);
	}
	
	public static void Finish03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#738", "#21001", End);
	}
	
	/// <summary>
	/// Ends the dialogue before the fight setup. The demon turns hostile, the obstacle is enabled,
	/// both gate halves play close and quest main6_3A moves to state 3. The demon's teleport
	/// cooldown is triggered, it gets a minimum health percentage of 0.8 and a 40, 40 chase radius,
	/// and saving is disabled.
	/// </summary>
	public static void End() {
		Script.dialogue.endDialogue(true);
		Script.actor.makeHostile("ch6_blind_demon", true);
		Script.actor.setNavMeshObstacleEnabled("blind_demon_bf_obstacle", true);
		Script.quest.setQuestState("main6_3A", 3);
		MusicPlayer.Play("bossfight_blind_demon");
		Script.playHelperAnimation("gate_a_r", "close");
		Script.playHelperAnimation("gate_a_l", "close");
		Script.actor.triggerCooldown("ch6_blind_demon", "blind_demon_teleport");
		Script.actor.setActorMinimumHealthPercentage("ch6_blind_demon", 0.8f);
		Script.actor.setIgnoreOcclusion("ch6_blind_demon", true);
		Script.actor.setChaseRadius("ch6_blind_demon", 40, 40);
		ScriptShadows.disable_save();
	}
}
