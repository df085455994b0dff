/*
 * Picking up the ring adds its item and hides the ring object.
 */
using UnityEngine;

public class ch3_tw_ring : ObjectScript {
public override void OnDeath() {}
public override void OnHit(float damage) {}
public override void OnInteract() {
	ScriptShadows.add_item("ring_leg_02");
	ScriptShadows.hide_object("ch3_tw_ring");
}
}
