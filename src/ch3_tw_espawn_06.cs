/*
 * On player entry outside the dream world, quest helper taywilds_enemyspawn_06 at 1 spawns three
 * wolves at boxes 01 to 03 and becomes 2; at 3 it only becomes 2, and other states do nothing.
 */
using UnityEngine;

public class ch3_tw_espawn_06 : Trigger
{
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		if(!ScriptShadows.is_dreamworld())
		{
			//need to despawn before start spawning
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_06") == 3)
			{
				Script.quest.setQuestHelperState("taywilds_enemyspawn_06",2);
				return;
			}
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_06") == 1)
			{
				Script.quest.setQuestHelperState("taywilds_enemyspawn_06",2);
		
				//enemies
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_06_box01","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_06_box02","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_06_box03","wolf_spawner", "wolf 8", "", 0.7f);
			}
		}
	}
}
