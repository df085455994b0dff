/*
 * Spawns the nomad03 wave in the same way as the nomad03 trigger: three spawn points with an
 * archer and a warrior each, once per trigger and only outside the dreamworld while "ht_zaardead"
 * is 2. After 0.2 seconds, the static Move points every actor's start position at one move point
 * and sends them there. It then sets their chase radius, with no bark.
 */
using UnityEngine;

public class ch2_nc_nomad04_trigger : Trigger {
	/// <summary>
	/// Latches only after all checks pass.
	/// </summary>
	bool m_entered;

	public void OnTriggerEnter(Collider col) {
		if (IsPlayerTag(col)) {		
			if (m_entered == false) {
				if(Game.isDreamworld == false) {
					if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
						m_entered = true;	

						// The third argument is the actor name that Move later addresses, for
						// example "nomad03_04" for the second warrior.
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_01", "nomad_archer_spawner", "nomad03_01", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_01", "nomad_warrior_spawner", "nomad03_02", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_02", "nomad_archer_spawner", "nomad03_03", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_02", "nomad_warrior_spawner", "nomad03_04", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_03", "nomad_archer_spawner", "nomad03_05", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad03_spawn_point_03", "nomad_warrior_spawner", "nomad03_06", 0, -1);

						// The delay splits spawning from moving; Move runs from the scheduler with
						// no trigger instance.
						Script.CallWithDelay(0.2f, Move);
					}
				}
			}
		}
	}

	public static void Move() {
		// Setting the start position first means returnToStartPosition below walks the actor to
		// the move point.
		Script.actor.setStartPosition("nomad03_01", "ch2_nc_nomad03_move_point");
		Script.actor.setStartPosition("nomad03_02", "ch2_nc_nomad03_move_point");
		Script.actor.setStartPosition("nomad03_03", "ch2_nc_nomad03_move_point");
		Script.actor.setStartPosition("nomad03_04", "ch2_nc_nomad03_move_point");
		Script.actor.setStartPosition("nomad03_05", "ch2_nc_nomad03_move_point");
		Script.actor.setStartPosition("nomad03_06", "ch2_nc_nomad03_move_point");
		
		
		Script.actor.returnToStartPosition("nomad03_01");
		Script.actor.returnToStartPosition("nomad03_02");
		Script.actor.returnToStartPosition("nomad03_03");
		Script.actor.returnToStartPosition("nomad03_04");
		Script.actor.returnToStartPosition("nomad03_05");
		Script.actor.returnToStartPosition("nomad03_06");
		
		// All six get the same radius pair, 20 and 30.
		Script.actor.setChaseRadius("nomad03_01", 20, 30);
		Script.actor.setChaseRadius("nomad03_02", 20, 30);
		Script.actor.setChaseRadius("nomad03_03", 20, 30);
		Script.actor.setChaseRadius("nomad03_04", 20, 30);
		Script.actor.setChaseRadius("nomad03_05", 20, 30);
		Script.actor.setChaseRadius("nomad03_06", 20, 30);		
		
	}
}
