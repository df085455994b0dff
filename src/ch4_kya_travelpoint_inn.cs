/*
 * Interacting loads the inn level at its entry flag, with no quest conditions.
 */
using UnityEngine;
using static ScriptShadows;

public class ch4_kya_travelpoint_inn : ObjectScript {
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	public override void OnInteract(){
		load_level("ch4_inn","ch4_inn_travelpoint_kyallisar_flag");
	}
}
