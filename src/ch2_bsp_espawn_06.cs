/*
 * On a real-world player entry, spawns three mercurial_demon enemies when bsp_enemyspawn_06 is 1
 * and sets it to 2; MapEnd resets 2 to 1 so they can spawn again on the next visit.
 */
using UnityEngine;
public class ch2_bsp_espawn_06 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
		{
			// State 3 becomes 2 without spawning anything.
			if (Script.quest.getQuestHelperState("bsp_enemyspawn_06") == 3)
			{
				Script.quest.setQuestHelperState("bsp_enemyspawn_06",2);
			}
			else
			{
				if (Script.quest.getQuestHelperState("bsp_enemyspawn_06") == 1)
				{
					Script.quest.setQuestHelperState("bsp_enemyspawn_06",2);
					ScriptShadows.spawn_actor_object("ch2_bsp_espawn_06_box01","mercurial_demon","mercurial_demon 9");
					ScriptShadows.spawn_actor_object("ch2_bsp_espawn_06_box02","mercurial_demon","mercurial_demon 9");
					ScriptShadows.spawn_actor_object("ch2_bsp_espawn_06_box03","mercurial_demon","mercurial_demon 9");
				}
			}
		}
	}
}
