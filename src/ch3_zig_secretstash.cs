/*
 * Each interaction grants the ring item and hides the stash object; no flag limits how many times
 * it can run.
 */
using UnityEngine;

public class ch3_zig_secretstash : ObjectScript
{
	
	public ch3_zig_secretstash()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		ScriptShadows.add_item("ring_leg_03", "", null, false);
		ScriptShadows.hide_object("ch3_zig_secretstash");
	}
	
}
