/*
 * On interaction, starts the final dialogue if the owl amulet is held and the start dialogue
 * otherwise; hits and death do nothing.
 */
using UnityEngine;

public class brigand_soldier : ActorScript  {
	
	public override void OnInteract()
	{
		if (ScriptShadows.has_item("special_owlamulet"))
		{
			ScriptShadows.start_dialogue("dialogue_piker_final.lua", true);
		}
		else
		{
			ScriptShadows.start_dialogue("dialogue_piker_start.lua", true);
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{		
	}
}
