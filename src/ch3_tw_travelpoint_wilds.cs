/*
 * Interacting sets quest helper travel_check to 7, then loads ch3_taymurian_wilds at
 * ch3_tw_travelpoint_twilds2_flag; hits and death are ignored.
 */
using UnityEngine;

public class ch3_tw_travelpoint_wilds : ObjectScript
{

	public override void OnDeath(){}
	public override void OnHit(float damage) {}

	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("travel_check",7);

		ScriptShadows.load_level("ch3_taymurian_wilds", "ch3_tw_travelpoint_twilds2_flag", true);
	}
}
