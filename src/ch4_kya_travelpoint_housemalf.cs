/*
 * Handles interaction with a travel point. Once the "ch4tiberiusdead" helper is 2, it only plays
 * one of three random barks. Otherwise it shows a popup and then, through wait callbacks named as
 * strings, either starts an introduction dialogue the first time or loads the house level.
 */
using UnityEngine;
using static ScriptShadows;

public class ch4_kya_travelpoint_housemalf : ObjectScript {
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	public override void OnInteract(){
		if (Script.quest.getQuestHelperState("ch4tiberiusdead") == 2) {
			if (Script.quest.getQuestHelperState("pr_rsm_imptombbark") == 1) {
				// Unity's integer Random.Range excludes the upper bound, so barkNr is 1, 2 or 3.
				int barkNr = Random.Range(1,4);
				if (barkNr == 1) {
					add_player_popup("#17603",3f,VoiceoverManager.Priority.High);
				}
				if (barkNr == 2) {
					add_player_popup("#17604",3f,VoiceoverManager.Priority.High);
				}
				if (barkNr == 3) {
					add_player_popup("#17605",3f,VoiceoverManager.Priority.High);
				}
				// Setting the helper to 2 blocks further barks until Reset restores 1 four seconds
				// later, which acts as a cooldown.
				Script.quest.setQuestHelperState("pr_rsm_imptombbark",2);
				wait(4f,"ch4_kya_travelpoint_housemalf","Reset");
			}
		} else {
			if (Script.quest.getQuestHelperState("ch4_house_malfagon_intro") == 1) {
				Script.quest.setQuestHelperState("ch4_house_malfagon_intro",2);
				disable_controls();
				// The delay returned by add_player_popup is passed to wait, so controls stay off
				// until the popup ends and Bark02 runs.
				wait (add_player_popup("#12629",2.0f,VoiceoverManager.Priority.High),"ch4_kya_travelpoint_housemalf","Bark02");
			} else {
				disable_controls();
				wait (add_player_popup("#12629",2.0f,VoiceoverManager.Priority.High),"ch4_kya_travelpoint_housemalf","Bark01");
			}
		}
	}
	public static void Bark01(){
			enable_controls();
			load_level("ch4_house_malfagon","ch4_hm_travelpoint_kyallisar_flag");
	}
	public static void Bark02(){
			enable_controls();
			start_dialogue("dialogue_kyallisar_housemalfagon.lua");
	}
		public static void Reset(){
			Script.quest.setQuestHelperState("pr_rsm_imptombbark",1);
		}
}
