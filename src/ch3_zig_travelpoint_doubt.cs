/*
 * Sets the doubt trial flag to 2, which the return box later reads and resets, then loads the
 * doubt trial level.
 */
using UnityEngine;

public class ch3_zig_travelpoint_doubt : ObjectScript
{
	
	public ch3_zig_travelpoint_doubt()
	{}
	
	
	
	public override void OnDeath() {}
	public override void OnHit(float damage) {}
	
	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials_doubt", 2);
		ScriptShadows.load_level("ch3_ziggurat_test_03", "ch3_td_travelpoint_ziggurat_flag", true);
	}
	
}
