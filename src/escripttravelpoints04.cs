/*
 * Three travel points each load a neighbouring level at a named arrival flag. The border camp and
 * wilds2 points do nothing while ch3darkspasm is 2, and otherwise set travel_check to 6 before
 * loading. The cavern point always loads.
 */
using UnityEngine;

public class ch3_tw_travelpoint_bcamp : ObjectScript {
public override void OnDeath() {}
public override void OnHit(float damage) {}
public override void OnInteract() {
	if (Script.quest.getQuestHelperState("ch3darkspasm") == 2) { return; }
	Script.quest.setQuestHelperState("travel_check", 6);
	ScriptShadows.load_level("ch3_border_camp", "ch3_bc_travelpoint_twilds_flag", true);
}
}
public class ch3_tw_travelpoint_hcavern : ObjectScript {
public override void OnDeath() {}
public override void OnHit(float damage) {}
public override void OnInteract() {
	ScriptShadows.load_level("ch3_hermits_cavern", "ch3_hc_travelpoint_twilds_flag", true);
}
}
public class ch3_tw_travelpoint_twilds2 : ObjectScript {
public override void OnDeath() {}
public override void OnHit(float damage) {}
public override void OnInteract() {
	if (Script.quest.getQuestHelperState("ch3darkspasm") == 2) { return; }
	// travel_wilds2 moves from 1 to 2 on the first use only.
	if (Script.quest.getQuestHelperState("travel_wilds2") == 1) { Script.quest.setQuestHelperState("travel_wilds2", 2); }
	Script.quest.setQuestHelperState("travel_check", 6);
	ScriptShadows.load_level("ch3_taymurian_wilds2", "ch3_tw_travelpoint_wilds_flag", true);
}
}
