/*
 * Interacting jumps main1_7 to 14 and main1_5A to 3, adds key02 and enables the dream switch. No
 * state is checked first, so each interaction repeats all four calls.
 */
using UnityEngine;
public class lc_box_cheat : ObjectScript {
        
        public lc_box_cheat(){}
        public override void OnInteract() {
	    Script.quest.setQuestState("main1_7",14);
        Script.quest.setQuestState("main1_5A",3);
        ScriptShadows.add_item("key02",string.Empty,null,false);
		ScriptShadows.enable_dreamswitch(true);
        }
        public override void OnHit(float damage) {
        }
        
        public override void OnDeath() {
        }
}
