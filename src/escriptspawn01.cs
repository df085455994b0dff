/*
 * Two triggers, identical apart from spawn group 08 or 09, spawn young wood elementals outside the
 * dream world. Each reads its taywilds_enemyspawn helper state: 1 spawns the group at eight boxes
 * and sets 2, 3 only sets 2, and 2 does nothing. MapEnd in ch3_tw_mapstart turns 2 back into 1, so
 * a group that fired this visit spawns again on the next one.
 */
using UnityEngine;

public class ch3_tw_espawn_08 : Trigger {
public virtual void OnTriggerEnter(Collider col) {
	// Only colliders tagged exactly "player" get past this check.
	if (col.tag != "player") { return; }
	if (!ScriptShadows.is_dreamworld()) {
		// State 3 becomes 2 with no spawn, so the group waits until MapEnd re-arms it.
		if (Script.quest.getQuestHelperState("taywilds_enemyspawn_08") == 3) {
			Script.quest.setQuestHelperState("taywilds_enemyspawn_08", 2);
		} else if (Script.quest.getQuestHelperState("taywilds_enemyspawn_08") == 1) {
			// Setting 2 before spawning keeps a second entry during the same visit from spawning
			// the group again.
			Script.quest.setQuestHelperState("taywilds_enemyspawn_08", 2);
			// One actor is spawned per box, box01 to box08, all with the same spawner and group
			// name.
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box01", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box02", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box03", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box04", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box05", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box06", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box07", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_08_box08", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
		}
	}
}
}
/// <summary>
/// Same state rules as ch3_tw_espawn_08, applied to group 09 and its own boxes.
/// </summary>
public class ch3_tw_espawn_09 : Trigger {
public virtual void OnTriggerEnter(Collider col) {
	if (col.tag != "player") { return; }
	if (!ScriptShadows.is_dreamworld()) {
		if (Script.quest.getQuestHelperState("taywilds_enemyspawn_09") == 3) {
			Script.quest.setQuestHelperState("taywilds_enemyspawn_09", 2);
		} else if (Script.quest.getQuestHelperState("taywilds_enemyspawn_09") == 1) {
			Script.quest.setQuestHelperState("taywilds_enemyspawn_09", 2);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box01", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box02", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box03", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box04", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box05", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box06", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box07", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
			ScriptShadows.spawn_actor_object("ch3_tw_espawn_09_box08", "wood_elemental_young_spawner", "wood_elemental_young_gr 8", string.Empty, 1, 0, 0);
		}
	}
}
}
