/*
 * Spawns six nomads, an archer and a warrior at each of three spawn points. This happens the first
 * time the player enters the trigger outside the dreamworld while quest helper "ht_zaardead" is 2.
 * OnTriggerEnter spawns them and schedules the static Move 0.2 seconds later. Move looks up each
 * actor by the name passed to spawn, so the two lists must change together.
 */
using UnityEngine;

public class ch2_nc_nomad03_trigger : Trigger {
	/// <summary>
	/// Set only after every check passes, so an entry that fails a check can still fire the wave
	/// later.
	/// </summary>
	bool m_entered;

	public void OnTriggerEnter(Collider col) {
		if (IsPlayerTag(col)) {		
			if (m_entered == false) {
				if(Game.isDreamworld == false) {
					if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
						m_entered = true;	

						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_01", "nomad_archer_spawner", "nomad02_01", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_01", "nomad_warrior_spawner", "nomad02_02", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_02", "nomad_archer_spawner", "nomad02_03", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_02", "nomad_warrior_spawner", "nomad02_04", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_03", "nomad_archer_spawner", "nomad02_05", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad02_spawn_point_03", "nomad_warrior_spawner", "nomad02_06", 0, -1);

						// Move is static, so it reads no field of this trigger and works only
						// through the spawned actor names.
						Script.CallWithDelay(0.2f, Move);
					}
				}
			}
		}
	}

	public static void Move() {
		// Start positions are set before the return calls below, so each actor heads to the shared
		// move point rather than back to where it spawned.
		Script.actor.setStartPosition("nomad02_01", "ch2_nc_nomad02_move_point");
		Script.actor.setStartPosition("nomad02_02", "ch2_nc_nomad02_move_point");
		Script.actor.setStartPosition("nomad02_03", "ch2_nc_nomad02_move_point");
		Script.actor.setStartPosition("nomad02_04", "ch2_nc_nomad02_move_point");
		Script.actor.setStartPosition("nomad02_05", "ch2_nc_nomad02_move_point");
		Script.actor.setStartPosition("nomad02_06", "ch2_nc_nomad02_move_point");
		
		
		Script.actor.returnToStartPosition("nomad02_01");
		Script.actor.returnToStartPosition("nomad02_02");
		Script.actor.returnToStartPosition("nomad02_03");
		Script.actor.returnToStartPosition("nomad02_04");
		Script.actor.returnToStartPosition("nomad02_05");
		Script.actor.returnToStartPosition("nomad02_06");
		
		// The same radii, 20 and 30, go to all six actors.
		Script.actor.setChaseRadius("nomad02_01", 20, 30);
		Script.actor.setChaseRadius("nomad02_02", 20, 30);
		Script.actor.setChaseRadius("nomad02_03", 20, 30);
		Script.actor.setChaseRadius("nomad02_04", 20, 30);
		Script.actor.setChaseRadius("nomad02_05", 20, 30);
		Script.actor.setChaseRadius("nomad02_06", 20, 30);

		// Only the first actor of the wave barks.
		Script.showBark("nomad02_01", 4619, 2, VoiceoverManager.Priority.High);
	}
}
