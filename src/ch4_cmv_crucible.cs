/*
 * Interacting starts the imprison dialogue. ch4_cmv_mapstart hides this object unless
 * ch4_council_end is 2, and it disables its interaction on every entry.
 */
using UnityEngine;

public class ch4_cmv_crucible : ObjectScript {
	public ch4_cmv_crucible()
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
		ScriptShadows.start_dialogue("dialogue_kyallisar_cmv_imprison.lua", true);
	}
}
