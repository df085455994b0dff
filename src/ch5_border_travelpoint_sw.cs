/*
 * Hides a named light object, sets "travel_check" to 10 and loads ch5_wastes at its border
 * travel-point flag.
 */
using UnityEngine;

public class ch5_border_travelpoint_sw : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.hide_object("788 volumetric_light_a");
		Script.quest.setQuestHelperState("travel_check", 10);
		ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_border_flag", true);
	}
}
