/*
 * Seven ambush triggers for the lower crypts, each keyed to its own quest helper state named
 * lowcrypts_enemyspawn_0N. Every class runs the same check when something enters. A state of 1 is
 * moved to 2 and a fixed group of enemies is spawned at that class's box points. A state of 3 is
 * moved to 4 and nothing spawns, and any other state does nothing. The map script's OnPostEnter
 * turns states 2 and 4 back to 1, so each ambush can fire again after the map is entered anew,
 * while a state of 3 is left as it is.
 */
using UnityEngine;

public class ch1_lc_espawn_01 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		// Only a collider that passes IsPlayerTag counts, and nothing happens in the dreamworld.
		// In both cases the helper state is left unchanged, so an armed ambush stays armed.
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			// The 3 case is checked first and returns, so a trigger in state 3 only advances to 4.
			// That 4 then matches neither branch until OnPostEnter turns it back to 1.
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_01") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_01", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_01") == 1)
			{
				// Writing 2 before spawning makes the trigger fire once per visit. Example: state
				// 1, the player enters, the state becomes 2 and six enemies spawn; on leaving and
				// re-entering, the state reads 2 and nothing spawns.
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_01", 2);
				// Each call names a box point, an actor type and a name string, then passes 0 and
				// -1. This class uses the spawner API, while classes 02, 04, 05, 06 and 07 go
				// through ScriptShadows.spawn_actor_object.
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box01", "aphotic_spiderl", "spider 3", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box02", "aphotic_spiderl", "spider 3", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box03", "aphotic_spiderl_big", "spider_big 3", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box04", "zombie_archer", "zombie_archer 2", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box05", "zombie_archer", "zombie_archer 2", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_01_box06", "zombie_shield_ground", "zombie_shield 3", 0, -1);
			}
		}
	}
}

public class ch1_lc_espawn_02 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_02") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_02", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_02") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_02", 2);
				// spawn_actor_object takes the box point, actor type and name string, an empty
				// string, and then three floats. The spider_big entries pass 2.1f where the others
				// pass 1f.
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box01", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box02", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				// Unlike box03 in ch1_lc_espawn_01, this point spawns the plain aphotic_spiderl
				// type under the spider_big name, with 2.1f.
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box03", "aphotic_spiderl", "spider_big 3", string.Empty, 2.1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box04", "zombie_archer", "zombie_archer 2", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box05", "zombie_archer", "zombie_archer 2", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_02_box06", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
			}
		}
	}
}

public class ch1_lc_espawn_03 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_03") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_03", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_03") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_03", 2);
				// Five plain spiders are spawned, and each passes the type name again as its name
				// string instead of a label such as "spider 3".
				Script.actor.spawner.spawn("ch1_lc_espawn_03_box01", "aphotic_spiderl", "aphotic_spiderl", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_03_box02", "aphotic_spiderl", "aphotic_spiderl", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_03_box03", "aphotic_spiderl", "aphotic_spiderl", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_03_box04", "aphotic_spiderl", "aphotic_spiderl", 0, -1);
				Script.actor.spawner.spawn("ch1_lc_espawn_03_box05", "aphotic_spiderl", "aphotic_spiderl", 0, -1);
			}
		}
	}
}

public class ch1_lc_espawn_04 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_04") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_04", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_04") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_04", 2);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_04_box01", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_04_box02", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				// The big-label spider at box03 is the only entry here with 2.1f.
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_04_box03", "aphotic_spiderl", "spider_big 3", string.Empty, 2.1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_04_box04", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_04_box05", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
			}
		}
	}
}

public class ch1_lc_espawn_05 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_05") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_05", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_05") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_05", 2);
				// The archers here use the name "zombie_archer 3", whereas classes 01 and 02 use
				// "zombie_archer 2".
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_05_box01", "zombie_archer", "zombie_archer 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_05_box02", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_05_box03", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_05_box04", "zombie_archer", "zombie_archer 3", string.Empty, 1f, 0f, 0f);
			}
		}
	}
}

public class ch1_lc_espawn_06 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_06") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_06", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_06") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_06", 2);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box01", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box02", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box03", "aphotic_spiderl", "spider_big 3", string.Empty, 2.1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box04", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box05", "aphotic_spiderl", "spider 3", string.Empty, 1f, 0f, 0f);
				// Both big-label spiders, at box03 and box06, pass 2.1f, and the other four pass
				// 1f.
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_06_box06", "aphotic_spiderl", "spider_big 3", string.Empty, 2.1f, 0f, 0f);
			}
		}
	}
}

public class ch1_lc_espawn_07 : Trigger
{
	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_07") == 3)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_07", 4);
				return;
			}
			if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_07") == 1)
			{
				Script.quest.setQuestHelperState("lowcrypts_enemyspawn_07", 2);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_07_box01", "zombie_archer", "zombie_archer 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_07_box02", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_07_box03", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_07_box04", "zombie_archer", "zombie_archer 3", string.Empty, 1f, 0f, 0f);
				// The fifth spawn refers to the point named ch1_lc_espawn_07_box07. This class has
				// no box05 or box06 call.
				ScriptShadows.spawn_actor_object("ch1_lc_espawn_07_box07", "zombie_shield_ground", "zombie_shield 3", string.Empty, 1f, 0f, 0f);
			}
		}
	}
}
