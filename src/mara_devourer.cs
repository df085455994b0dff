/*
 * Interacting always starts the imprison dialogue, as ch4_mara does. Hit and death handlers are
 * empty.
 */
using UnityEngine;

public class mara_devourer : ActorScript {
	public mara_devourer()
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
