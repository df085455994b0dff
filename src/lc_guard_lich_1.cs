/*
 * Each guard lich death adds one to lich_fight_1_counter. The death that makes it exactly 2 ends
 * the fight, lifting the obstacle and barrier and re-enabling saving.
 */
using UnityEngine;
public class lc_guard_lich_1 : ActorScript {
        
        public lc_guard_lich_1(){}
        public override void OnInteract() {
        }
        public override void OnHit(float damage) {
        }
        public override void OnDeath() {
	    Script.quest.setQuestHelperState("lich_fight_1_counter", Script.quest.getQuestHelperState("lich_fight_1_counter") + 1);
	    // Example: the first death moves the counter from 0 to 1, and the second moves it from 1
	    // to 2, which triggers. A third death makes 3 and does nothing.
	    if (Script.quest.getQuestHelperState("lich_fight_1_counter") == 2)
	    {
	        Script.quest.setQuestHelperState("lich_fight_1", 3);
	        Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_1", false);
	        Script.fx.enableFX(false, "lich_fight_barrier");
		    ScriptShadows.enable_save();
	    }
}
}
