/*
 * Entering before quest ishkai_side1_109 reaches 2 sets it to 8 and enables the merchant guild
 * travel point.
 */
using UnityEngine;

public class ht_ishkai_checkbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestState("ishkai_side1_109") < 2)
		{
			Script.quest.setQuestState("ishkai_side1_109", 8);
			ScriptShadows.enable_interaction("ht_travelpoint_merchguild");
		}
	}
}
