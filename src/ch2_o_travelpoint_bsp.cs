/*
 * Travel point to ch2_broken_spear_pass. It moves travel_broken from 1 to 2 once, sets
 * travel_check to 3 and loads the level at the oasis flag.
 */
using UnityEngine;

public class ch2_o_travelpoint_bsp : ObjectScript
{
	public override void OnInteract()
	{
		// While main2_9 is below 4, saving is turned back on first, undoing disable_save from the
		// boss fight trigger; otherwise the steps are the same.
		if (Script.quest.getQuestState("main2_9") < 4)
		{
			ScriptShadows.enable_save();
			if (Script.quest.getQuestHelperState("travel_broken") == 1)
			{
				Script.quest.setQuestHelperState("travel_broken", 2);
			}
			Script.quest.setQuestHelperState("travel_check", 3);
			ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_oasis_flag", true);
		}
		else
		{
			if (Script.quest.getQuestHelperState("travel_broken") == 1)
			{
				Script.quest.setQuestHelperState("travel_broken", 2);
			}
			Script.quest.setQuestHelperState("travel_check", 3);
			ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_oasis_flag", true);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
