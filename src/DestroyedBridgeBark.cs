/*
 * Makes the player bark about the bridge on entering, unless in the dreamworld.
 */
using UnityEngine;

public class DestroyedBridgeBark : Trigger {

	public void OnTriggerEnter(Collider col) {
		if ( col.CompareTag( "player" ) && !ScriptShadows.is_dreamworld() ) {
			Game.player.Bark(PlayerController.BarkType.BARK_BRIDGE);
		}
	}
}
