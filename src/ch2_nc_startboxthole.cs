/*
 * The player's entry, with helper "ch2emptythole" at 2 and "ch2emptytholecheck" at 1, sets
 * main2_6, may move main2_15, opens the arena door and enables saving. Two seconds later Bark02
 * shows a popup for the current character, and three seconds after that FailQuests fails listed
 * side quests. FailQuests then schedules Save by class and method name a second later.
 */
using UnityEngine;

public class ch2_nc_startboxthole : Trigger {
	public void OnTriggerEnter(Collider col) {
		// Fires for the player each time both conditions still hold; setting "ch2emptytholecheck"
		// to 2 below is what stops it repeating.
		if(IsPlayerTag(col) && Script.quest.getQuestHelperState("ch2emptythole") == 2 && Script.quest.getQuestHelperState("ch2emptytholecheck") == 1) {
			Script.quest.setQuestState("main2_6", 2);
			
			// main2_15 moves to 4 only once its state is above 1; at 0 or 1 it is left alone.
			if(Script.quest.getQuestState("main2_15") > 1) {
				Script.quest.setQuestState("main2_15", 4);
			}
			
			// The door animation is started before the check flag is closed, within the same call.
			Game.Instance.GetHelper("arenadoor").GetComponent<ObjectAnimator>().PlayAnimation("open", true);
			Script.quest.setQuestHelperState("ch2emptytholecheck", 2);
			
			// The chain is static, so it runs without this trigger; FailQuests fires about 5
			// seconds after entry (2 + 3).
			Script.CallWithDelay(2, Bark02);
			
			ScriptShadows.enable_save();
		}
	}
	
	public static void Bark02() {		
		// Each character check is separate, so the current character gets its own popup id.
		if(ScriptShadows.is_player("Kalig")) {
			ScriptShadows.add_player_popup("#4337", 2, VoiceoverManager.Priority.High);
		}
		
		if(ScriptShadows.is_player("eria")) {
			ScriptShadows.add_player_popup("#4338", 2, VoiceoverManager.Priority.High);
		}
		
		if(ScriptShadows.is_player("archer")) {
			ScriptShadows.add_player_popup("#4339", 2, VoiceoverManager.Priority.High);
		}
		
		Script.CallWithDelay(3, FailQuests);
	}
	
	public static void FailQuests() {
		// A quest fails only when its state is above 1 and below the bound checked, e.g.
		// spidercull at 5 fails with 13, while at 1 or 13 it is left unchanged.
		if(Script.quest.getQuestState("spidercull_side1_1021") > 1 && Script.quest.getQuestState("spidercull_side1_1021") < 13) { Script.quest.setQuestFailed("spidercull_side1_1021", 13); }
		
		if(Script.quest.getQuestState("stopinfn_side1_1022") > 1 && Script.quest.getQuestState("stopinfn_side1_1022") < 5) { Script.quest.setQuestFailed("stopinfn_side1_1022", 5); }
		
		if(Script.quest.getQuestState("queen_side1_1023") > 1 && Script.quest.getQuestState("queen_side1_1023") < 7) { Script.quest.setQuestFailed("queen_side1_1023", 7); }
		
		if(Script.quest.getQuestState("heirloom_side1_103") > 1 && Script.quest.getQuestState("heirloom_side1_103") < 13) { Script.quest.setQuestFailed("heirloom_side1_103", 13); }
		
		if(Script.quest.getQuestState("quest_tomeofsmithery") > 1 && Script.quest.getQuestState("quest_tomeofsmithery") < 9) { Script.quest.setQuestFailed("quest_tomeofsmithery", 9); }
		
		if(Script.quest.getQuestState("dispute_side1_106") > 1 && Script.quest.getQuestState("dispute_side1_106") < 9) { Script.quest.setQuestFailed("dispute_side1_106", 9); }
		
		if(Script.quest.getQuestState("knife_side1_107") > 1 && Script.quest.getQuestState("knife_side1_107") < 4) { Script.quest.setQuestFailed("knife_side1_107", 4); }
		
		if(Script.quest.getQuestState("tariff_side1_108") > 1 && Script.quest.getQuestState("tariff_side1_108") < 10) { Script.quest.setQuestFailed("tariff_side1_108", 10); }
		
		if(Script.quest.getQuestState("ishkai_side1_109") > 1 && Script.quest.getQuestState("ishkai_side1_109") < 8) { Script.quest.setQuestFailed("ishkai_side1_109", 9); }
		
		if(Script.quest.getQuestState("scorpionking_side_2_101") > 1 && Script.quest.getQuestState("scorpionking_side_2_101") < 4) { Script.quest.setQuestFailed("scorpionking_side_2_101", 4); }
		
		if(Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("merchants_side2_102") < 10) { Script.quest.setQuestFailed("merchants_side2_102", 10); }
		
		// Save is found by these strings, so renaming the class or method breaks the scheduled
		// call.
		ScriptShadows.wait(1f, "ch2_nc_startboxthole", "Save");
	}
	
	public static void Save(){
	}
}
