/*
 * Spawns a wave of cave enemies the first time the player walks in outside the dream world. Helper
 * state 1 means not yet spawned: it becomes 2, and three scorpions plus three maggots appear at
 * six marker boxes. State 3 is also set to 2, but nothing spawns; any other value does nothing.
 */
using UnityEngine;

public class ch2_sc_espawn_05 : Trigger 
{
	public void OnTriggerEnter(Collider col) {
        // Entries in the dream world are ignored and leave the state untouched.
        if (ScriptShadows.is_dreamworld()) return;

        if ( IsPlayerTag(col) ) {
			if (Script.quest.getQuestHelperState("scorpcaves_enemyspawn_05") == 3) {
				Script.quest.setQuestHelperState("scorpcaves_enemyspawn_05", 2);
			} else if (Script.quest.getQuestHelperState("scorpcaves_enemyspawn_05") == 1)  {
				Script.quest.setQuestHelperState("scorpcaves_enemyspawn_05", 2);

				// Spawn enemies
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box01", "scorpion", "scorpion 7", "", 1.0f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box02", "scorpion", "scorpion 7", "", 1.0f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box03", "scorpion", "scorpion 7", "", 1.0f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box04", "maggot", "maggot 7", "", 0.55f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box05", "maggot", "maggot 7", "", 0.55f, 0, 0);
				ScriptShadows.spawn_actor_object("ch2_sc_espawn_05_box06", "maggot", "maggot 7", "", 0.55f, 0, 0);
			}
        }
	}
}
