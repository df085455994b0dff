/*
 * Interacting only plays the locked bark, and this travel point loads no level.
 */
using UnityEngine;
using static ScriptShadows;


public class ch4_kya_travelpoint_zoftig : ObjectScript {
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	public override void OnInteract(){
		bark(PlayerController.BarkType.BARK_LOCKED);
	}
}
