/*
 * Entering while quest heirloom_side1_103 is between 2 and 11 sets it to 12, removes both wardens
 * and clears the arena obstacle.
 */
using UnityEngine;
using FullSerializer;

public class ht_checkbox_steel_exit : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("heirloom_side1_103") > 1 && Script.quest.getQuestState("heirloom_side1_103") <= 11)
		{
			Script.quest.setQuestState("heirloom_side1_103", 12);
			ScriptShadows.disable_actor("steel_warden_01");
			ScriptShadows.disable_actor("steel_warden_02");
			ScriptShadows.remove_obstacle("ht_fightguild_kolizia");
		}
	}
}
