/*
 * Runs the same wave as the sixth spawn trigger: it reads and writes scorpcaves_enemyspawn_06 and
 * spawns at the ch2_sc_espawn_06 boxes. Whichever of the two triggers the player reaches first
 * spawns the wave, and the other then finds state 2. State 3 is set to 2 without spawning, and the
 * dream world is ignored.
 */
using UnityEngine;

public class ch2_sc_espawn_07 : Trigger 
{
	public void OnTriggerEnter(Collider col) {
		if (!ScriptShadows.is_dreamworld() && IsPlayerTag(col)) {
			if (Script.quest.getQuestHelperState("scorpcaves_enemyspawn_06") == 3) {
				Script.quest.setQuestHelperState("scorpcaves_enemyspawn_06", 2);
			} else if (Script.quest.getQuestHelperState("scorpcaves_enemyspawn_06") == 1) {
				Script.quest.setQuestHelperState("scorpcaves_enemyspawn_06", 2);

				// Spawn enemies
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box01", "scorpion", "scorpion 7", "", 1.0f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box02", "scorpion", "scorpion 7", "", 1.0f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box03", "maggot", "maggot 7", "", 0.55f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box04", "maggot", "maggot 7", "", 0.55f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box05", "maggot", "maggot 7", "", 0.55f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_06_box06", "maggot", "maggot 7", "", 0.55f, 0, 0);
			}
        }
	}
}
