/*
 * Interacting loads the roots dream level at its ziggurat flag and changes no quest state.
 */
using UnityEngine;

public class ch3_zig_travelpoint_dream : ObjectScript
{
	
	public ch3_zig_travelpoint_dream()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_roots_dream", "ch3_tr_travelpoint_ziggurat_flag", true);
	}
	
}
