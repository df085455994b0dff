using UnityEngine;

[RequireComponent(typeof(Actor))]
public class ActorEventSender : MonoBehaviour {

	public ShadowNetwork.EventType deathEventType;

	public void Awake () {
		// With NONE no handler is attached and Death never fires on its own.
		if (deathEventType != ShadowNetwork.EventType.NONE)
			GetComponent<Actor> ().onDeathDelegate += Death; 
	}
	
	public void Death () {
		ShadowNetwork.SendEventThrottled(deathEventType);
	}
}
