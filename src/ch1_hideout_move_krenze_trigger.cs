/*
 * Returns at once for colliders entering the trigger that lack the player tag.
 */
using UnityEngine;

public class ch1_hideout_move_krenze_trigger : Trigger {
	public void OnTriggerEnter(Collider col) {
		if (!IsPlayerTag(col))
		return;
	}
}
