/*
 * Interacting starts the Cyrene dialogue. If the active player is not carissa, it first switches
 * to carissa_meta.
 */
using UnityEngine;

public class ch4_cyrene : ActorScript {
	public ch4_cyrene()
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
		if(ScriptShadows.is_player("carissa"))
		{
			ScriptShadows.start_dialogue("dialogue_kyallisar_cyrene", true);
		} else {		
			ScriptShadows.switch_to_player("carissa_meta");	
			ScriptShadows.start_dialogue("dialogue_kyallisar_cyrene", true);		
		}
	}
}
