/*
 * Sets the anger trial flag to 2, which the return box later reads and resets, then loads the
 * anger trial level.
 */
using UnityEngine;

public class ch3_zig_travelpoint_anger : ObjectScript
{
	
	public ch3_zig_travelpoint_anger()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials_anger", 2);
		ScriptShadows.load_level("ch3_ziggurat_test_02", "ch3_ta_travelpoint_ziggurat_flag", true);
	}
	
}
