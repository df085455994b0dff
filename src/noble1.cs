/*
 * Interacting shows one fixed popup above this noble for four seconds.
 */
using UnityEngine;
using static ScriptShadows;

public class noble1 : ActorScript {
	public override void OnInteract(){
		add_actor_popup("noble1","#12779",4.0f);
	}
	public override void OnHit(float damage){}
	public override void OnDeath(){}
}
