/*
 * On a real-world player entry, spawns two taymurian_beast enemies when bsp_enemyspawn_01 is 1 and
 * sets it to 2; MapEnd resets 2 to 1 for the next visit.
 */
using UnityEngine;
public class ch2_bsp_espawn_01 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			// State 3 becomes 2 with no spawn.
			if (Script.quest.getQuestHelperState("bsp_enemyspawn_01") == 3)
			{
				Script.quest.setQuestHelperState("bsp_enemyspawn_01",2);
			}
			else
			{
				if (Script.quest.getQuestHelperState("bsp_enemyspawn_01") == 1)
				{
					Script.quest.setQuestHelperState("bsp_enemyspawn_01",2);
					ScriptShadows.spawn_actor_object("ch2_bsp_espawn_01_box01","taymurian_beast","taymurian_beast 8");
					ScriptShadows.spawn_actor_object("ch2_bsp_espawn_01_box02","taymurian_beast","taymurian_beast 8");
				}
			}
		}
	}
}
