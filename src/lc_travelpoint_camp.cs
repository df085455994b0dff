/*
 * Travel point in the lower crypts that, in chapter 1 or earlier, loads a destination chosen by
 * demo mode: a notice in MILESTONE2, the fallen eagle pass for publisher or Gamescom, otherwise
 * the nomads camp. Hits and death do nothing.
 */
using UnityEngine;

public class lc_travelpoint_camp : ObjectScript
{
	public override void OnInteract()
	{
		// In chapters after 1, interaction does nothing.
		if (Script.quest.getQuestHelperState("currentchapter") <= 1)
		{
			if (Game.demo_mode == Game.GAME_MODE.MILESTONE2)
			{
				InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info, false);
				return;
			}
			else
			{
				if(Game.demo_mode == Game.GAME_MODE.DEMO_PUBLISHER)
				{
					ScriptShadows.load_level("ch4_fallen_eagle_pass", "oca_travelpoint_crypts_flag");
				}
				else if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
				{
					ScriptShadows.load_level("ch4_fallen_eagle_pass_demo", "oca_travelpoint_crypts_flag");
				}
				else
				{
					ScriptShadows.load_level("ch2_nomads_camp", "oca_travelpoint_crypts_flag");
				}
			}
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
