/*
 * Advances the arena kill counter "ch2arenafightcounter" on death, which it shares with
 * nomad_elite_01, so any mix of the two counts. The first counted death (1 to 2) shows a
 * "zaar_npc" popup chosen by the current character. The second (2 to 3) is silent. The third (3 to
 * 4) finishes main2_2 and schedules EndFight after 2.5 seconds. EndFight starts a Zaar dialogue at
 * once or switches character first and starts it via EndFight02 or EndFight03.
 */
using UnityEngine;

public class nomad_elite_02 : ActorScript {
	public override void OnDeath() {
		// Kalig and eria get the same popup id; archer gets another.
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
			
			// Without this return the following check would read 2 and advance the counter again
			// in the same death.
			return;
		}
		
		if(Script.quest.getQuestHelperState("ch2arenafightcounter") == 2) {
			Script.quest.setQuestHelperState("ch2arenafightcounter", 3);
			return;
		}
		
		// Only the death that finds 3 ends the fight; at 4 or above, later deaths change nothing.
		if(Script.quest.getQuestHelperState("ch2arenafightcounter") == 3) {
			Script.quest.setQuestHelperState("ch2arenafightcounter", 4);
			Script.quest.setQuestFinished("main2_2", 3);
			// wait locates the static EndFight by the runtime class name, here "nomad_elite_02".
			ScriptShadows.wait(2.5f, GetType().Name, "EndFight");
		}
	}
	
	public static void EndFight() {
		// With "ch2emptythole" at 2 the thole dialogue is used, and EndFight02 is scheduled after
		// a switch.
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2) {		
			if(ScriptShadows.is_enabled_player("Kalig")) {
				// An active enabled character starts the dialogue directly.
				if(ScriptShadows.is_player("Kalig")) {
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else {
					// Revive, heal and lock input before switching; EndFight02 restores controls
					// and cutscene skip after the 1-second wait.
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("Kalig");
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight02");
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
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight02");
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
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight02");
				}
			}
		}
		else {
			// Without the thole helper, main2_1 is set to 5 before the same per-character dialogue
			// logic runs with the plain dialogue.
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
					// The literal class name ties the delayed call to this class's EndFight03.
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight03");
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
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight03");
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
					ScriptShadows.wait(1, "nomad_elite_02", "EndFight03");
				}
			}
		}
		
	}
	
	public static void EndFight02() {
		// The dreamworld is left before controls return, so the dialogue starts in the real world.
		if(Game.isDreamworld == true) {
			ScriptShadows.switch_to_live_real();
		}
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
	}
	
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
