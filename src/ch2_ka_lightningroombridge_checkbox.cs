/*
 * Calls enable_dreamswitch(false) when a player-tagged collider enters, and
 * enable_dreamswitch(true) when it leaves.
 */
using UnityEngine;

public class ch2_ka_lightningroombridge_checkbox : Trigger {
    public void OnTriggerEnter(Collider col)
	{
    	if( IsPlayerTag(col) )
		{
			ScriptShadows.enable_dreamswitch(false);
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		if( IsPlayerTag(col) )
		{
			ScriptShadows.enable_dreamswitch(true);
		}
	}
}
