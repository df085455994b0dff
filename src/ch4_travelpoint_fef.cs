/*
 * Runs a travel point to the Eagle Fortress level. An interaction checks two quest routes in
 * order: ch4fortress at 2, then ch3kirihome at 2. Each route needs Carissa to be available, and
 * Jasker as well once archer is learned, and then picks one living character to speak a line,
 * locks controls and schedules OpenGate01 for when the line ends. The static steps run by name
 * through ScriptShadows.wait: OpenGate01 waits one more second, and OpenGate02 restores controls
 * and loads the fortress. With neither route open, a closed-gate bark plays, throttled by the
 * ch4_fef_gate_open helper state.
 */
using UnityEngine;
using System.Collections.Generic;
using static Utils;

public class ch4_travelpoint_fef : ObjectScript {

	/// <summary>
	/// Called by name four seconds after a bark; putting the state back to 1 is what allows the
	/// next bark.
	/// </summary>
	public static void ResetBark() {
		Script.quest.setQuestHelperState("ch4_fef_gate_open", 1);
	}

	public static void OpenGate01() {
		// Adds one second after the speaker's line before the level loads.
		ScriptShadows.wait(1f, "ch4_travelpoint_fef", "OpenGate02");
	}

	public static void OpenGate02() {
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		// Controls and cutscene skip are restored before loading, undoing what OnInteract turned
		// off.
		ScriptShadows.load_level("ch4_fallen_eagle_fortress", "ch4_fef_travelpoint_pass_flag", true);
	}

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) { }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() {  }
    
    /// <summary>
    /// On player interaction = level change via travel point, being Eagle Fortress
    /// </summary>
    public override void OnInteract() {
		if(Script.quest.getQuestHelperState("ch4fortress") == 2) {
			// A failed check returns before any speaker is chosen, so nothing is locked or
			// scheduled.
			if(!ScriptShadows.checkPlayerAvailability(true, new List<PlayableCharacters>() { PlayableCharacters.Carissa })) {
				return;
			}
			if(ScriptShadows.is_learned_player("archer") &&
				!ScriptShadows.checkPlayerAvailability(true, new List<PlayableCharacters>() { PlayableCharacters.Jasker })) {
				return;
			}

			// Only one speaker is chosen, with the archer taking precedence over carissa, so a
			// single OpenGate01 wait is scheduled.
			if(ScriptShadows.is_player_enabled_alive("archer")) {
				ScriptShadows.switch_to_player("archer", false);
				// The popup call's return value is used as the wait time, so OpenGate01 runs once
				// this line's duration has passed.
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11581", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			} else if(ScriptShadows.is_player_enabled_alive("carissa")) {
				ScriptShadows.switch_to_player("carissa", false);
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11583", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
			}
		} else if(Script.quest.getQuestHelperState("ch3kirihome") == 2) {
			if(!ScriptShadows.checkPlayerAvailability(true, new List<PlayableCharacters>() { PlayableCharacters.Carissa })) {
				return;
			}
			if(ScriptShadows.is_learned_player("archer") &&
				!ScriptShadows.checkPlayerAvailability(true, new List<PlayableCharacters>() { PlayableCharacters.Jasker })) {
				return;
			}

			// The stored value decides which of Kalig, eria or Zaar may speak: 2, 3 and 5
			// respectively. Archer still comes first, and carissa is the fallback.
			int saveCharacter = Script.quest.getQuestHelperState("ch2kirisave_character");
			if(ScriptShadows.is_player_enabled_alive("archer")) {
				ScriptShadows.switch_to_player("archer", false);
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11428", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			} else if(ScriptShadows.is_player_enabled_alive("Kalig") && saveCharacter == 2) {
				ScriptShadows.switch_to_player("Kalig", false);
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11429", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			} else if(ScriptShadows.is_player_enabled_alive("eria") && saveCharacter == 3) {
				ScriptShadows.switch_to_player("eria", false);
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11430", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			} else if(ScriptShadows.is_player_enabled_alive("Zaar") && saveCharacter == 5 && Script.quest.getQuestHelperState("ch3kirihateszaar") == 1) {
				ScriptShadows.switch_to_player("Zaar", false);
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11431", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			} else if(ScriptShadows.is_player_enabled_alive("carissa")) {
				ScriptShadows.switch_to_player("carissa", false);
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11432", 2f, VoiceoverManager.Priority.High, null, true), "ch4_travelpoint_fef", "OpenGate01");
			}
		} else if(Script.quest.getQuestHelperState("ch4_fef_gate_open") == 1) {
			// Gate is closed, bark and allow the bark again after a while
			Script.quest.setQuestHelperState("ch4_fef_gate_open", 2);
			// Picks one of two bark lines, depending on whether main4_5 has passed state 1.
			string popup = Script.quest.getQuestState("main4_5") > 1 ? "#11579" : "#11580";
			ScriptShadows.add_player_popup(popup, 3f, VoiceoverManager.Priority.High, null, true);
			// While the state is 2 this whole branch is skipped, so further interactions within
			// the four seconds are silent.
			ScriptShadows.wait(4f, "ch4_travelpoint_fef", "ResetBark");
		}
	}
}
