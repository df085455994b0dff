/*
 * Interacting loads level ch4_civil_mage_villa, passing ch4_cmv_travelpoint_kyallisar_flag; hits
 * and death do nothing.
 */
using UnityEngine;

public class ch4_kya_travelpoint_civil : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch4_civil_mage_villa", "ch4_cmv_travelpoint_kyallisar_flag", true);
	}
}
