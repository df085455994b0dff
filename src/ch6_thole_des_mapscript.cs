/*
 * On map start, a one-time entry step runs while quest main6_1 is below 4. It raises the quest to
 * 4, sets currentchapter to 6, and plays a dialogue if kalig_meta is learned, or two player barks
 * if not. Then ch6_nemek is shown or hidden by helper state ch3sparenemek and placed according to
 * main6_3A.
 */
using UnityEngine;

public class ch6_thole_des_mapscript : MapScript
{
	public override void Start() {
		base.Start();
		
		if(Script.quest.getQuestState("main6_1") < 4) {
			Script.quest.setQuestState("main6_1", 4);
			
			Script.quest.setQuestHelperState("currentchapter", 6);
			if(ScriptShadows.is_learned_player("kalig_meta")) {
				Script.dialogue.startDialogue("dialogue_blinddemon_demonthole", true, true);
			} else {
				Script.showBark(Game.player, 61137, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
				Script.showBark(Game.player, 61138, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
		}

		if(Script.quest.getQuestHelperState("ch3sparenemek") == 2) {
			Script.actor.enableActor(true, "ch6_nemek");
			// A main6_3A of 2 or 3 sends ch6_nemek to the prison point, and anything above 4 sends
			// it to the stand point; 0, 1 and exactly 4 leave it where it stands.
			if(Script.quest.getQuestState("main6_3A") > 1 && Script.quest.getQuestState("main6_3A") < 4) {
				Script.actor.actorTeleport("ch6_nemek", "ch6_nemek_prison_point");
			} else if(Script.quest.getQuestState("main6_3A") > 4) {
				Script.actor.actorTeleport("ch6_nemek", "ch6_nemek_stand_point");
			}
		} else {
			Script.actor.enableActor(false, "ch6_nemek");
		}
	}
}
