/*
 * Spawns a six-enemy ambush on a player's entry, outside the dream world, when the
 * crypts_enemyspawn_02 helper state is 1. State 3 is instead moved to 4 without spawning.
 */
using UnityEngine;

public class ch1_c_enemyspawner_02 : Trigger  {
	
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			// Any state other than 1 or 3 does nothing. Moving 1 to 2 before spawning keeps
			// re-entry from spawning the ambush again.
			if (Script.quest.getQuestHelperState("crypts_enemyspawn_02") == 3)
			{
				Script.quest.setQuestHelperState("crypts_enemyspawn_02", 4);
			}
			else if (Script.quest.getQuestHelperState("crypts_enemyspawn_02") == 1)
			{
				Script.quest.setQuestHelperState("crypts_enemyspawn_02", 2);

				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box01", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box02", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box03", "aphotic_spiderl_big_spawner", "spider_big 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box04", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box05", "aphotic_spiderl_spawner", "spider 3");
				
				Script.actor.spawner.spawn("ch1_c_enemyspawner_02_box06", "aphotic_spiderl_big_spawner", "spider_big 3");
			}
		}
	}
}
