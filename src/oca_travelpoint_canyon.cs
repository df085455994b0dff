/*
 * Interacting moves travel_outlands from 1 to 2 once, sets travel_check to 1 and loads
 * ch2_outlands at o_travelpoint_camp_flag.
 */
using UnityEngine;

public class oca_travelpoint_canyon : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("travel_outlands") == 1)
		{
			Script.quest.setQuestHelperState("travel_outlands", 2);
		}
		Script.quest.setQuestHelperState("travel_check", 1);
		ScriptShadows.load_level("ch2_outlands", "o_travelpoint_camp_flag", true);
	}
}
