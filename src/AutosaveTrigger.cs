using UnityEngine;

public class AutosaveTrigger : Trigger {
	
	/// <summary>
	/// The trigger disables itself after its first save, so it fires once until reactivated.
	/// </summary>
	public void OnTriggerEnter (Collider col) {
		if (IsPlayerTag (col)) {
			ScriptShadows.autosave(false); // will not give success message
			gameObject.SetActive(false);
		}

	}
}
