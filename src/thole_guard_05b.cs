/*
 * Interaction shows a 3 s popup over thole_guard_05b with the same key thole_guard_05 uses, then
 * blocks repeats until ResetBark resets m_canBark 4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class thole_guard_05b : ActorScript
{
	private bool m_canBark = true;
	
	public override void OnInteract()
	{	
		if (m_canBark)
		{
			ScriptShadows.add_actor_popup("thole_guard_05b", "#4164", 3f);
			m_canBark = false;
			Game.DoCoroutine(ResetBark());
		}
	}

	private IEnumerator ResetBark()
	{
		yield return new WaitForSeconds(4f);
		m_canBark = true;
	}
	
	public override void OnHit(float damage)
	{
		
	}
	
	public override void OnDeath()
	{
		
	}
}
