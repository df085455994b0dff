/*
 * Interacting loads ch4_kyallisar at spawn flag ch4_kya_travelpoint_civil_flag. Hit and death
 * handlers are empty.
 */
using UnityEngine;

public class ch4_cmv_travelpoint_kyallisar : ObjectScript {
	public ch4_cmv_travelpoint_kyallisar()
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
		ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_civil_flag", true);
	}
}
