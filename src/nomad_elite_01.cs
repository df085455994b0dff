/*
 * Counts arena kills in helper "ch2arenafightcounter", which nomad_elite_02 shares, so deaths of
 * either kind advance it. A death with the counter at 1 moves it to 2 and shows a popup on
 * "zaar_npc" for the current character. At 2 it moves to 3, and at 3 it moves to 4, finishes
 * main2_2 and schedules EndFight 2.5 seconds later. EndFight picks its dialogue by "ch2emptythole"
 * and may switch characters before the dialogue starts.
 */
using UnityEngine;

public class nomad_elite_01 : ActorScript {
	public override void OnDeath() {
		// Any other counter value, such as 0 or 4, makes the death do nothing.
		if(Script.quest.getQuestHelperState("ch2arenafightcounter") == 1) {
			Script.quest.setQuestHelperState("ch2arenafightcounter", 2);
			
			if(ScriptShadows.is_player("Kalig")) {
				ScriptShadows.add_actor_popup("zaar_npc", "#4573", 2);
			}
			
			if(ScriptShadows.is_player("eria")) {
				ScriptShadows.add_actor_popup("zaar_npc", "#4573", 2);
			}
			
			if(ScriptShadows.is_player("archer")) {
				ScriptShadows.add_actor_popup("zaar_npc", "#4574", 2);
			}
			
			// Returning keeps the next check from seeing the just-written 2 and advancing twice in
			// one death.
			return;
		}
		
		if(Script.quest.getQuestHelperState("ch2arenafightcounter") == 2) {
			Script.quest.setQuestHelperState("ch2arenafightcounter", 3);
			return;
		}
		
		if(Script.quest.getQuestHelperState("ch2arenafightcounter") == 3) {
			Script.quest.setQuestHelperState("ch2arenafightcounter", 4);
			Script.quest.setQuestFinished("main2_2", 3);
			// The runtime class name lets wait find this class's static EndFight; in
			// nomad_elite_02 the same line resolves to that class.
			ScriptShadows.wait(2.5f, GetType().Name, "EndFight");
		}
	}
	
	public static void EndFight() {
		// Characters are checked in the order Kalig, eria, archer; only enabled ones are
		// considered.
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2) {		
			if(ScriptShadows.is_enabled_player("Kalig")) {
				// If the enabled character is already active, its dialogue starts at once with no
				// wait.
				if(ScriptShadows.is_player("Kalig")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else {
					// Before switching, players are revived and healed, and controls and cutscene
					// skip are turned off; EndFight02 turns both back on after the 1-second wait.
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("Kalig");
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight02");
				}
			}
			
			if(ScriptShadows.is_enabled_player("eria")) {
				if(ScriptShadows.is_player("eria")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else {
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("eria");
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight02");
				}
			}
			
			if(ScriptShadows.is_enabled_player("archer")) {
				if(ScriptShadows.is_player("archer")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else {
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("archer");
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight02");
				}
			}
		}
		else {
			// Only the branch without "ch2emptythole" at 2 sets main2_1 to 5, before any dialogue
			// or switch.
			Script.quest.setQuestState("main2_1", 5);
			
			if(ScriptShadows.is_enabled_player("Kalig")) {
				if(ScriptShadows.is_player("Kalig")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else {
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("Kalig");
					// The class name is written out here, so these callbacks always run this
					// class's EndFight03.
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight03");
				}
			}
			
			if(ScriptShadows.is_enabled_player("eria")) {
				if(ScriptShadows.is_player("eria")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else {
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("eria");
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight03");
				}
			}
			
			if(ScriptShadows.is_enabled_player("archer")) {
				if(ScriptShadows.is_player("archer")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else {
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("archer");
					ScriptShadows.wait(1, "nomad_elite_01", "EndFight03");
				}
			}
		}
		
	}
	
	public static void EndFight02() {
		// If the switch left the game in the dreamworld, it returns to the real world before
		// controls come back and the dialogue starts.
		if(Game.isDreamworld == true) {
			ScriptShadows.switch_to_live_real();
		}
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
	}
	
	/// <summary>
	/// Same steps as EndFight02 but starts the non-thole dialogue.
	/// </summary>
	public static void EndFight03() {
		if(Game.isDreamworld == true) {
			ScriptShadows.switch_to_live_real();
		}
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
	}
	
	public override void OnInteract() {
	}
	
	public override void OnHit(float damage) {
	}
}
