/*
 * Plays the aftermath of the blind demon fight: a short exchange, a timed death-and-release
 * sequence, then a conversation whose lines depend on whether the helper state ch3sparenemek
 * equals 2. Dialogue steps chain by passing the next method as the answer callback. BlindCs01
 * hides the dialogue and hands control to the BlindCs02 coroutine, which resumes the chain by
 * calling Start03 directly once its waits are done. The same ch3sparenemek check appears in the
 * coroutine, Start04, Start07 and End, so the Nemek lines, the prison effect and the network event
 * stay in step. End closes the dialogue and re-enables saving.
 */
using UnityEngine;
using System.Collections;

public static class dialogue_blinddemon_fight_end {
    public static void Start() {
        ScriptShadows.follow_actor("ch6_blind_demon");
	    ScriptShadows.dialogue_init_add_question("#100045", "#711", "#111", Start01);
	}
	
	public static void Start01() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100027", "#712", "#111", Start02);
	}
	
	public static void Start02() {
        ScriptShadows.follow_actor("ch6_blind_demon");
	    ScriptShadows.dialogue_init_add_question("#100045", "#713", "#111", BlindCs01);
	}
	
	public static void BlindCs01() {
		Script.dialogue.hideDialogue();
		// A static class cannot host a coroutine itself, so the sequence is run through
		// Game.DoCoroutine.
		Game.DoCoroutine(BlindCs02());
	}
	
	/// <summary>
	/// Six one-second waits space out the beats, so Start03 runs about six seconds after BlindCs01
	/// starts this coroutine.
	/// </summary>
	public static IEnumerator BlindCs02() {
		yield return new WaitForSeconds(1f);
		Script.actor.kill("ch6_blind_demon");
		yield return new WaitForSeconds(1f);
		// The fade lasts 1 second, matching the wait that follows, so the barrier and gates change
		// only after the body has faded.
		Script.actor.fadeOut("ch6_blind_demon", 1f);
		yield return new WaitForSeconds(1f);
		Script.quest.setQuestHelperState("ch6blind", 2);
		Script.fx.enableFX(false, "fx_blind_demon_barrier");
		Script.playHelperAnimation("gate_a_r", "open");
		Script.playHelperAnimation("gate_a_l", "open");
		
		// This uses the same condition as Start04, Start07 and End, so the prison effect is
		// removed only on the path where Nemek speaks later.
		if (Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			Script.fx.enableFX(false, "fx_nemek_prison");
		}
		
		yield return new WaitForSeconds(1f);
		// Control returns to the main character before the servants appear and before Start03
		// resumes the dialogue.
		ScriptShadows.switch_to_main_char();
		yield return new WaitForSeconds(1f);
		
		// Bring out demonthralls
		Script.actor.enableActor(true, "demonthrall_servant_01");
		Script.actor.enableActor(true, "demonthrall_servant_02");
		Script.actor.enableActor(true, "demonthrall_servant_03");
		Script.actor.enableActor(true, "demonthrall_servant_04");
		Script.actor.enableActor(true, "demonthrall_servant_05");
		Script.actor.enableActor(true, "demonthrall_servant_06");
		Script.actor.enableActor(true, "demonthrall_servant_07");
		Script.actor.enableActor(true, "demonthrall_servant_08");
		Script.actor.enableActor(true, "demonthrall_servant_09");
		Script.actor.enableActor(true, "demonthrall_servant_10");
		// All ten servants are enabled before any fade-in starts, and each fades over 1.5 seconds
		// while the spawn effect plays on it. A new servant has to be added to all three lists.
		Script.actor.fadeIn("demonthrall_servant_01", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_02", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_03", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_04", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_05", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_06", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_07", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_08", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_09", 1.5f);
		Script.actor.fadeIn("demonthrall_servant_10", 1.5f);
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_01");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_02");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_03");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_04");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_05");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_06");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_07");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_08");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_09");
		Script.fx.spawnFXOnActor("fx_demonthrall_spawn_spawner", "demonthrall_servant_10");
		
		yield return new WaitForSeconds(1f);
		// The conversation resumes here by a direct call, because the coroutine took the place of
		// an answer callback for this step.
		Start03();
	}
	
	public static void Start03() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100027", "#740", "#111", Start04);
	}
	
	public static void Start04() {
		// When the helper state is not 2, Nemek's line is skipped and Start05 runs at once.
		if (Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			ScriptShadows.follow_actor("ch6_nemek");
			Script.actor.actorLookatPlayer("ch6_nemek");
			ScriptShadows.dialogue_init_add_question("#100041", "#725", "#111", Start05);
		} else {
			Start05();
		}
	}
	
	public static void Start05() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100027", "#741", "#111", Start06);
	}
	
	public static void Start06() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100027", "#742", "#111", Start07);
	}
	
	public static void Start07() {
		// Both branches reach Start09. With the helper state at 2, Nemek's line leads through
		// Start08; otherwise a player line goes straight to Start09.
		if (Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			ScriptShadows.follow_actor("ch6_nemek");
			ScriptShadows.dialogue_init_add_question("#100041", "#726", "#111", Start08);
		} else {
			ScriptShadows.follow_player();
		    ScriptShadows.dialogue_init_add_question("#100027", "#744", "#111", Start09);
		}
	}
	
	public static void Start08() {
        ScriptShadows.follow_player();
	    Script.actor.playerLookatActor("ch6_nemek");
		ScriptShadows.dialogue_init_add_question("#100027", "#743", "#111", Start09);
	}
	
	public static void Start09() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100043", "#729", "#111", Start10);
	}
	
	public static void Start10() {
        ScriptShadows.follow_player();
	    ScriptShadows.dialogue_init_add_question("#100027", "#745", "#21001", End);
	}
	
	public static void End() {
		if (Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			// REGAIN_THE_GUILD is sent with the Add operation only when ch3sparenemek equals 2,
			// and before the dialogue closes.
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.REGAIN_THE_GUILD, NetworkManager.EventValueOp.Add);
		}
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_save();
    }
}
