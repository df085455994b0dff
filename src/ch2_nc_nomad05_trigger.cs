/*
 * Spawns the nomad04 wave of six, archer and warrior at each of three spawn points. This happens
 * on the player's first qualifying entry, outside the dreamworld with "ht_zaardead" at 2. The
 * static Move runs 0.2 seconds later. It retargets each named actor's start position to one move
 * point, returns them to it, sets a 20/30 chase radius and shows a bark from the first actor.
 */
using UnityEngine;

public class ch2_nc_nomad05_trigger : Trigger {
	/// <summary>
	/// Stays false while any condition fails, so the trigger keeps listening until one entry
	/// qualifies.
	/// </summary>
	bool m_entered;

	public void OnTriggerEnter(Collider col) {
		if (IsPlayerTag(col)) {		
			if (m_entered == false) {
				if(Game.isDreamworld == false) {
					if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
						m_entered = true;	

						// Names run nomad04_01 to _06, odd numbers archers and even numbers
						// warriors; Move relies on these exact strings.
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_01", "nomad_archer_spawner", "nomad04_01", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_01", "nomad_warrior_spawner", "nomad04_02", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_02", "nomad_archer_spawner", "nomad04_03", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_02", "nomad_warrior_spawner", "nomad04_04", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_03", "nomad_archer_spawner", "nomad04_05", 0, -1);
						Script.actor.spawner.spawn("ch2_nc_nomad04_spawn_point_03", "nomad_warrior_spawner", "nomad04_06", 0, -1);

						// Spawning and moving are split by 0.2 seconds through the scheduler.
						Script.CallWithDelay(0.2f, Move);
					}
				}
			}
		}
	}

	public static void Move() {
		// The start position must be set before the return calls, which send each actor to its
		// current start position.
		Script.actor.setStartPosition("nomad04_01", "ch2_nc_nomad04_move_point");
		Script.actor.setStartPosition("nomad04_02", "ch2_nc_nomad04_move_point");
		Script.actor.setStartPosition("nomad04_03", "ch2_nc_nomad04_move_point");
		Script.actor.setStartPosition("nomad04_04", "ch2_nc_nomad04_move_point");
		Script.actor.setStartPosition("nomad04_05", "ch2_nc_nomad04_move_point");
		Script.actor.setStartPosition("nomad04_06", "ch2_nc_nomad04_move_point");
		
		
		Script.actor.returnToStartPosition("nomad04_01");
		Script.actor.returnToStartPosition("nomad04_02");
		Script.actor.returnToStartPosition("nomad04_03");
		Script.actor.returnToStartPosition("nomad04_04");
		Script.actor.returnToStartPosition("nomad04_05");
		Script.actor.returnToStartPosition("nomad04_06");
		
		Script.actor.setChaseRadius("nomad04_01", 20, 30);
		Script.actor.setChaseRadius("nomad04_02", 20, 30);
		Script.actor.setChaseRadius("nomad04_03", 20, 30);
		Script.actor.setChaseRadius("nomad04_04", 20, 30);
		Script.actor.setChaseRadius("nomad04_05", 20, 30);
		Script.actor.setChaseRadius("nomad04_06", 20, 30);
		
		// The bark is played by nomad04_01 only, after all six have been given orders.
		Script.showBark("nomad04_01", 4624, 2, VoiceoverManager.Priority.High);
	}
}
