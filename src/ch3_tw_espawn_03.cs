/*
 * On player entry outside the dream world, quest helper taywilds_enemyspawn_03 gates a wave: state
 * 1 spawns a shaman, three warriors and three wolves at boxes 01 to 07, then becomes 2.
 */
using UnityEngine;

public class ch3_tw_espawn_03 : Trigger
{
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		if(!ScriptShadows.is_dreamworld())
		{
			//need to despawn before start spawning
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_03") == 3)
			{
				// State 3 is moved to 2 without spawning, so this entry and later ones spawn
				// nothing until the state is 1 again.
				Script.quest.setQuestHelperState("taywilds_enemyspawn_03",2);
				return;
			}
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_03") == 1)
			{
				// With the state at 2, later entries pass neither check and the trigger stays
				// idle.
				Script.quest.setQuestHelperState("taywilds_enemyspawn_03",2);
		
				//enemies
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box01","taymurian_shaman_spawner", "taymurian_shaman 11");
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box02","taymurian_warrior_B_spawner", "taymurian_warrior_B 10");
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box03","taymurian_warrior_C_spawner", "taymurian_warrior_C 10");
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box04","taymurian_warrior_A_spawner", "taymurian_warrior_A 10");
		
				// Wolves use the longer call with an empty string and 0.7.
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box05","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box06","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_03_box07","wolf_spawner", "wolf 8", "", 0.7f);
			}
		}
	}
}
