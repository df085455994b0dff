/*
 * On player entry outside the dream world, quest helper taywilds_enemyspawn_04 gates a wave: state
 * 1 spawns eight thorn wasps at boxes 01 to 08, each with an empty string and 0.7, then becomes 2.
 */
using UnityEngine;

public class ch3_tw_espawn_04 : Trigger
{
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		if(!ScriptShadows.is_dreamworld())
		{
			//need to despawn before start spawning
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_04") == 3)
			{
				// State 3 is moved to 2 without spawning, so this entry and later ones spawn
				// nothing until the state is 1 again.
				Script.quest.setQuestHelperState("taywilds_enemyspawn_04",2);
				return;
			}
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_04") == 1)
			{
				// Set before spawning; any state other than 1 or 3, such as 2, leaves the trigger
				// idle on later entries.
				Script.quest.setQuestHelperState("taywilds_enemyspawn_04",2);
		
				//enemies
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box01","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box02","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box03","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
		
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box04","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box05","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box06","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
		
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box07","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box08","thorn_wasp_spawner", "thorn_wasp_top 7", "", 0.7f);
			}
		}
	}
}
