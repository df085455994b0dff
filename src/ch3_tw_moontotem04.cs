/*
 * The moon totem stays faded out until the statue puzzle sets ch3_tw_puzzle_finished to 2. Picking
 * it up grants its item, counts the take, advances side_moon_3_104 and hides the totem.
 */
using UnityEngine;

public class ch3_tw_moontotem04 : ObjectScript {
bool _interacted = false;

public override void OnEnable() {
	base.OnEnable();
	if (Script.quest.getQuestHelperState("ch3_tw_puzzle_finished") != 2) {
		Script.actor.fadeOut(m_object, 0.1f);
	}
}
public override void OnInteract() {
	_interacted = true;
	ScriptShadows.add_item("special_moontotem04");
	int i = Script.quest.getQuestHelperState("ch3_moontotem_takecounter");
	i++;
	Script.quest.setQuestHelperState("ch3_moontotem_takecounter", i);

	// Only states above 1 advance, each to the smallest of 3, 5, 7 and 9 that is above the current
	// value: 2 becomes 3, 3 becomes 5, and 9 or more stays put.
	if (Script.quest.getQuestState("side_moon_3_104") > 1) {
		if (Script.quest.getQuestState("side_moon_3_104") < 3) { Script.quest.setQuestState("side_moon_3_104", 3); }
		else if (Script.quest.getQuestState("side_moon_3_104") < 5) { Script.quest.setQuestState("side_moon_3_104", 5); }
		else if (Script.quest.getQuestState("side_moon_3_104") < 7) { Script.quest.setQuestState("side_moon_3_104", 7); }
		else if (Script.quest.getQuestState("side_moon_3_104") < 9) { Script.quest.setQuestState("side_moon_3_104", 9); }
	}

	ScriptShadows.hide_object("ch3_tw_moontotem04");
	ScriptShadows.disable_actor("ch3_tw_moontotem04");
	Script.playHelperAnimation("volumetric_moontotem_animator", "disappear");
}
public override void OnHit(float damage) {}
public override void OnDeath() {}
}
