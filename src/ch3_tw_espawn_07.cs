/*
 * On player entry outside the dream world, quest helper taywilds_enemyspawn_07 at 1 spawns three
 * wolves at boxes 01 to 03 and becomes 2; at 3 it only becomes 2, and other states do nothing.
 */
using UnityEngine;

public class ch3_tw_espawn_07 : Trigger
{
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		if(!ScriptShadows.is_dreamworld())
		{
			//need to despawn before start spawning
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_07") == 3)
			{
				Script.quest.setQuestHelperState("taywilds_enemyspawn_07",2);
				return;
			}
			if(Script.quest.getQuestHelperState("taywilds_enemyspawn_07") == 1)
			{
				Script.quest.setQuestHelperState("taywilds_enemyspawn_07",2);
		
				//enemies
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_07_box01","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_07_box02","wolf_spawner", "wolf 8", "", 0.7f);
				ScriptShadows.spawn_actor_object("ch3_tw_espawn_07_box03","wolf_spawner", "wolf 8", "", 0.7f);
			}
		}
	}
}
