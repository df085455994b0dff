/*
 * Opens the way into Lower Kyallisar. Carissa must be available, and the player is switched to
 * carissa_meta. The first entry, marked by ch4_lowkya_enter at 1, finishes the quest step, grants
 * experience and locks controls while a timed chain of static steps opens the doors and starts a
 * dialogue. Every later entry loads the level directly.
 */
using UnityEngine;
using System.Collections.Generic;
using static Utils;

public class ch4_travelpoint_lowkya : ObjectScript {

	public static void OpenGateLowKya01() {
		Script.playHelperAnimation("lowkya_door_left", "open");
		Script.playHelperAnimation("lowkya_door_right", "open");
		Script.fx.spawnFX("fx_lowkya_gate_open_spawner", "lowkya_fx_door_helper", false);
		ScriptShadows.wait(1f, "ch4_travelpoint_lowkya", "OpenGateLowKya02");
	}

	public static void OpenGateLowKya02() {
		ScriptShadows.wait(3f, "ch4_travelpoint_lowkya", "OpenGateLowKya03");
	}
	public static void OpenGateLowKya03() {
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_fallen_lowkyaenter", true);
	}

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() { }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) { }

    /// <summary>
    /// Enter Lower Kyallisar
    /// </summary>
    public override void OnInteract() {
		if(!ScriptShadows.checkPlayerAvailability(true, new List<PlayableCharacters>() { PlayableCharacters.Carissa })) {
			return;
		}
		if(!ScriptShadows.is_player("carissa_meta")) {
			ScriptShadows.switch_to_player("carissa_meta", false);
		}

		if(Script.quest.getQuestHelperState("ch4_lowkya_enter") == 1) {
			Script.quest.setQuestHelperState("ch4_lowkya_enter", 2);
			Script.quest.setQuestFinished("main4_2", 3);
			ScriptShadows.add_exp(50000);
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.add_player_popup("#11584", 3f, VoiceoverManager.Priority.High, null, true);
			// Chain timing: a 3 s popup, then the doors open and the effect spawns, then 1 s and 3
			// s more, then controls return and the dialogue starts, about 7 seconds after the
			// interaction.
			ScriptShadows.wait(3f, "ch4_travelpoint_lowkya", "OpenGateLowKya01"); 
			// The travel_kyallisar step from 1 to 2 runs on both paths, so it advances on
			// whichever entry comes first.
			if(Script.quest.getQuestHelperState("travel_kyallisar") == 1) {
				Script.quest.setQuestHelperState("travel_kyallisar", 2);
			}
		} else {
			if(Script.quest.getQuestHelperState("travel_kyallisar") == 1) {
				Script.quest.setQuestHelperState("travel_kyallisar", 2);
			}
			Script.quest.setQuestHelperState("travel_check", 9);
			ScriptShadows.load_level("ch4_lower_kyallisar", "ch4_travelpoint_pass_flag", true);
		}
	}
}
