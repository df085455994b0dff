/*
 * Interacting sets travel_check to 3 and loads ch2_outlands at o_travelpoint_pass_flag.
 */
using UnityEngine;

public class ch2_o_travelpoint_outlands : ObjectScript
{
	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("travel_check", 3);
		ScriptShadows.load_level("ch2_outlands", "o_travelpoint_pass_flag", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
