/*
 * Switches the minimap to mapName when a player-tagged collider enters, and back to the default
 * map when it leaves.
 */
using UnityEngine;

public class MinimapChangeTrigger : Trigger {
	[Tooltip("empty for default map")]
	public string mapName = "";

	public void	OnTriggerEnter (Collider col) {
		if (this.IsPlayerTag( col )) {
			Game.Instance.ChangeMinimap( mapName );
		}
	}

	public void	OnTriggerExit (Collider col) {
		if (this.IsPlayerTag( col )) {
			Game.Instance.ChangeMinimap( string.Empty );
		}
	}

}
