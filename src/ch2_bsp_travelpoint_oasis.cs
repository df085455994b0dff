/*
 * Interacting sets helper state travel_check to 4 and loads ch2_oasis at its travel point flag;
 * hits and death do nothing.
 */
using UnityEngine;

public class ch2_bsp_travelpoint_oasis : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		Script.quest.setQuestHelperState("travel_check",4);
		ScriptShadows.load_level ("ch2_oasis","ch2_o_travelpoint_bsp_flag",true);
	}
}
