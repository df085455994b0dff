/*
 * Sets the fear trial flag to 2 for the return box to read and reset, then loads the fear trial
 * level.
 */
using UnityEngine;

public class ch3_zig_travelpoint_fear : ObjectScript
{
	
	public ch3_zig_travelpoint_fear()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials_fear", 2);
		ScriptShadows.load_level("ch3_ziggurat_test_01", "ch3_tf_travelpoint_ziggurat_flag", true);
	}
	
}
