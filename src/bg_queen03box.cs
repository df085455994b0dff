/*
 * Each time the player enters, the queen crypt travel point is re-synced. It and its marker are
 * enabled once queen_side1_1023 is past 2 or main2_5 is past 1, and disabled otherwise.
 */
using UnityEngine;

public class bg_queen03box : Trigger
{
	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player")
		{
			return;
		}
		if (Script.quest.getQuestState("queen_side1_1023") > 2 || Script.quest.getQuestState("main2_5") > 1)
		{
			ScriptShadows.enable_interaction("bg_travelpoint_queencrypt");
			Script.enableHelper("travelpoint_marker_queen_crypts", true);
		}
		else
		{
			ScriptShadows.disable_interaction("bg_travelpoint_queencrypt");
			Script.enableHelper("travelpoint_marker_queen_crypts", false);
		}
	}
}
