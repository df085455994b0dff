/*
 * Interacting starts the imprison dialogue only when ch4_council_end is 2 and does nothing
 * otherwise.
 */
using UnityEngine;

public class valkarin_devourer : ActorScript {
	public valkarin_devourer()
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
		if(Script.quest.getQuestHelperState("ch4_council_end") == 2)
			ScriptShadows.start_dialogue("dialogue_kyallisar_cmv_imprison.lua", true);
	}
}
