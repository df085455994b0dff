/*
 * Works like lc_guard_lich_1 but counts to exactly 3 and opens two obstacles, with no barrier
 * effect or save change.
 */
using UnityEngine;
public class lc_guard_lich_2 : ActorScript {
        
        public lc_guard_lich_2(){}
        public override void OnInteract() {
        }
        public override void OnHit(float damage) {
        }
        public override void OnDeath() {
    Script.quest.setQuestHelperState("lich_fight_2_counter", Script.quest.getQuestHelperState("lich_fight_2_counter") + 1);
    // From 0 the third death triggers; any later death moves past 3 and skips this.
    if (Script.quest.getQuestHelperState("lich_fight_2_counter") == 3)
    {
	    Script.quest.setQuestHelperState("lich_fight_2", 3);
	    Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_2", false);
        Script.actor.setNavMeshObstacleEnabled("lich_fight_obstacle_3", false);
    }
}
}
