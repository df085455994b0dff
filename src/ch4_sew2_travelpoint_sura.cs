/*
 * Travel point out of the sewers. The first use while "ch4_sewers_outro" is 1 plays the outro
 * dialogue with saving disabled, and does not travel. Later uses move "travel_wastes" from 1 to 2
 * if needed and set "travel_check" to 10. They then load "ch5_wastes", or go back to the main menu
 * in MILESTONE1 demo mode.
 */
using UnityEngine;

public class ch4_sew2_travelpoint_sura : ObjectScript
{
	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch4_sewers_outro") == 1)
		{
			Script.quest.setQuestHelperState("ch4_sewers_outro", 2);
			ScriptShadows.hide_object("6286 volumetric_light_a");
			ScriptShadows.disable_save();
			ScriptShadows.start_dialogue("dialogue_sewers_evanger_outro", true);
		}
		else
		{
			ScriptShadows.hide_object("6286 volumetric_light_a");
			if (Script.quest.getQuestHelperState("travel_wastes") == 1)
			{
				Script.quest.setQuestHelperState("travel_wastes", 2);
			}
			Script.quest.setQuestHelperState("travel_check", 10);
			if (Game.demo_mode == Game.GAME_MODE.MILESTONE1)
			{
				Game.Instance.ChangeScene(Game.GetMainMenuScene(), true, false, Game.GetMainMenuScene(), true);
			}
			else
			{
				ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_sewers_flag", true);
			}
		}
	}
}
