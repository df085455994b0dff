/*
 * Turns the assigned trap on when any collider enters this trigger and off when any collider
 * leaves. It does nothing when no trap is set.
 */
using UnityEngine;

public class ch2_ka_poisondamage_box : Trigger 
{
	//===============================================

			
	public TrapController trap;
	
	
	//===============================================
	
	
	
	
	//==================================================
	
	public void OnTriggerEnter(Collider col)
	{
		if (trap)
		{
			trap.TrapSetActive(true);
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		if (trap)
		{
			trap.TrapSetActive(false);
		}
	}	
}
