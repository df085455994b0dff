/*
 * Interacting always starts the imprison dialogue. Hit and death handlers are empty.
 */
using UnityEngine;

public class ch4_mara : ActorScript {
	public ch4_mara()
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
