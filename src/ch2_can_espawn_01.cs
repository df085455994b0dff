/*
 * Spawns a wave of canyon enemies when the player enters the trigger outside the dream world. The
 * action depends on helper state canyon_enemyspawn_01: 1 spawns the wave and sets 2, 3 sets 2
 * without spawning, and 2 does nothing. The canyon map script turns 2 back into 1 at map end, so
 * the wave can spawn again on a later visit.
 */
using UnityEngine;

public class ch2_can_espawn_01 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;
		
		if (!ScriptShadows.is_dreamworld())
		{
			if (Script.quest.getQuestHelperState("canyon_enemyspawn_01") == 3)
			{
				Script.quest.setQuestHelperState("canyon_enemyspawn_01",2);
			}
			else if (Script.quest.getQuestHelperState("canyon_enemyspawn_01") == 1)
			{	
				Script.quest.setQuestHelperState("canyon_enemyspawn_01",2);
				
				// Fourteen spawns at separate boxes, five scorpions and nine maggots, with the
				// same extra arguments for each enemy type.
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box01", "scorpion", "scorpion 7", "",1,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box02", "maggot", "maggot 4", "",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box03", "scorpion", "scorpion 7", "",1,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box04", "scorpion", "scorpion 7", "",1,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box05", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box06", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box07", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box08", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box09", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box10", "scorpion", "scorpion 7","",1,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box11", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box13", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box14", "maggot", "maggot 4","",0.55f,0,0);
				ScriptShadows.spawn_actor_object ("ch2_can_espawn_01_box15", "scorpion", "scorpion 7","",1,0,0);
			}
		}
	}
}
