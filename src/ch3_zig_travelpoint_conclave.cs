/*
 * Interacting loads the conclave level at its ziggurat travel flag, without changing any quest
 * state.
 */
using UnityEngine;

public class ch3_zig_travelpoint_conclave : ObjectScript
{
	
	public ch3_zig_travelpoint_conclave()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_conclave", "ch3_con_travelpoint_ziggurat_flag", true);
	}
	
}
