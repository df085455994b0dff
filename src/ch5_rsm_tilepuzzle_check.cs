/*
 * Re-enables saving whenever the player enters this trigger.
 */
using UnityEngine;

public class ch5_rsm_tilepuzzle_check : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if(IsPlayerTag(col))
		{
			ScriptShadows.enable_save();
		}
	}
}
