/*
 * Spawns three spiders and two shield zombies on a player's entry, outside the dream world, when
 * the crypts_enemyspawn_05 helper state is 1. State 3 is instead moved to 4 without spawning.
 */
using UnityEngine;

public class ch1_c_enemyspawner_05 : Trigger  {
	
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			// Any state other than 1 or 3 does nothing. Moving 1 to 2 before spawning keeps
			// re-entry from spawning again.
			if (Script.quest.getQuestHelperState("crypts_enemyspawn_05") == 3)
			{
				Script.quest.setQuestHelperState("crypts_enemyspawn_05", 4);
			}
			else if (Script.quest.getQuestHelperState("crypts_enemyspawn_05") == 1)
			{
				Script.quest.setQuestHelperState("crypts_enemyspawn_05", 2);

				Script.actor.spawner.spawn("ch1_c_enemyspawner_05_box01", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_05_box02", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_05_box03", "aphotic_spiderl_big_spawner", "spider_big 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_05_box04", "zombie_shield_spawner", "zombie_shield 4", 0);
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_05_box05", "zombie_shield_spawner", "zombie_shield 4", 0);
			}
		}
	}
}
