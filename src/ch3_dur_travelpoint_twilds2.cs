/*
 * Sets helper state "travel_check" to 8, then loads ch3_taymurian_wilds2 at its Duratyr flag.
 */
using UnityEngine;

public class ch3_dur_travelpoint_twilds2 : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("travel_check", 8);
		ScriptShadows.load_level("ch3_taymurian_wilds2","ch3_tw_travelpoint_duratyr_flag",true);
	}
}
