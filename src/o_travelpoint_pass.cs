/*
 * A travel point to the oasis that is blocked in MILESTONE2 demo mode with an info bar message.
 * Otherwise it moves travel_oasis from 1 to 2 and sets travel_check to 2 before loading ch2_oasis.
 */
using UnityEngine;

public class o_travelpoint_pass : ObjectScript
{
	public o_travelpoint_pass()
	{
	}
	public override void OnDeath()
	{
	}
	public override void OnHit(float damage)
	{
	}	
	public override void OnInteract()
	{
        if (Game.demo_mode == Game.GAME_MODE.MILESTONE2)
        {
            InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info);
            return;
        }

		if (Script.quest.getQuestHelperState("travel_oasis") == 1)
		{
			Script.quest.setQuestHelperState("travel_oasis", 2);
		}
		Script.quest.setQuestHelperState("travel_check", 2);
		// While main2_9 is 2 or 3 the player arrives at the awake player box; in every other
		// state, at the outlands travel point flag.
		if ((Script.quest.getQuestState("main2_9") == 2) || (Script.quest.getQuestState("main2_9") == 3))
		{
			ScriptShadows.load_level("ch2_oasis", "ch2_oa_playerbox_awake");
		}
		else
		{
			ScriptShadows.load_level("ch2_oasis", "ch2_o_travelpoint_outlands_flag");
		}
	}
}
