/*
 * Travel point back to the first sewer map: hides a light object, sets "travel_check" to 10 and
 * loads "ch4_sewers" at the named flag.
 */
using UnityEngine;

public class ch4_sew2_travelpoint_sewers : ObjectScript
{
	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public override void OnInteract()
	{
		ScriptShadows.hide_object("788 volumetric_light_a");
		Script.quest.setQuestHelperState("travel_check", 10);
		ScriptShadows.load_level("ch4_sewers", "ch4_sew_travelpoint_sewers2_flag", true);
	}
}
