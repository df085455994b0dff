using UnityEngine;

[RequireComponent(typeof(Actor))]
public class ActorEventSender : MonoBehaviour {

	public ShadowNetwork.EventType deathEventType;

	public void Awake () {
		// With UNDEFINED no handler is attached and Death never fires on its own.
		if (deathEventType != ShadowNetwork.EventType.UNDEFINED)
			GetComponent<Actor> ().onDeathDelegate += Death; 
	}
	
	public void Death () {
		ShadowNetwork.SendEventThrottled(deathEventType);
	}
}
