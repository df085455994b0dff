/*
 * Controls the secret-room lever puzzle. checkSolution passes only when every solution lever is
 * down and every other lever is up. On success it opens the door, disables all levers and makes
 * seven named secret-room actors hostile. enableInteraction and disableInteraction forward to each
 * lever.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ch4_sw2_puzzle_secret_room : MonoBehaviour {
	public List<ch4_sw2_puzzle_secret_room_lever> levers;
	public ObjectAnimator animator;

	public void disableInteraction () {
		foreach (ch4_sw2_puzzle_secret_room_lever lever in levers) {
			lever.disableInteraction ();
		}
	}

	public void enableInteraction () {
		foreach (ch4_sw2_puzzle_secret_room_lever lever in levers) {
			lever.enableInteraction ();
		}
	}

	public bool checkSolution () {
		bool solved = true;
		foreach (ch4_sw2_puzzle_secret_room_lever lever in levers) {
			// For example, solution lever A down with non-solution lever B down fails because of
			// B. An empty list leaves solved true.
			if (lever.isLeverDown () && !lever.isSolutionLever) {
				solved = false;
			}

			if (lever.isSolutionLever && !lever.isLeverDown ()) {
				solved = false;
			}
		}

		if (solved) {
			animator.PlayAnimation ("open", true);

			foreach (ch4_sw2_puzzle_secret_room_lever lever in levers) {
				lever.disableInteraction ();
			}

			Script.actor.makeHostile("zombie_archer_secret_room_1", true);
			Script.actor.makeHostile("zombie_archer_secret_room_2", true);
			Script.actor.makeHostile("ghost_archer_secret_room", true);
			Script.actor.makeHostile("ghost_rogue_secret_room_1", true);
			Script.actor.makeHostile("ghost_rogue_secret_room_2", true);
			Script.actor.makeHostile("zombie_common_secret_room", true);
			Script.actor.makeHostile("zombie_shield_secret_room", true);
			Script.fx.spawnFX ("sfx_reward_general_spawner", "sfx_reward_general_spawner", false);
		}
		// The calling lever re-enables interaction only when this returns false.
		return solved;
	}
}
