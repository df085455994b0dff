/*
 * Sets "ch5_in_bastion" to 1, then loads ch5_ice_caverns at its border travel-point flag.
 */
using UnityEngine;

public class ch5_mb_travelpoint_ic : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("ch5_in_bastion", 1);
		ScriptShadows.load_level("ch5_ice_caverns", "ch5_ic_travelpoint_mb_flag", true);
	}
}
