/*
 * Interaction shows a 3 s popup over silk_warden_01, then ignores further interaction until
 * ResetBark sets m_canBark true again 4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class silk_warden_01 : ActorScript
{
	private bool m_canBark = true;
	
	public override void OnInteract()
	{
		if (m_canBark)
		{
			ScriptShadows.add_actor_popup("silk_warden_01", "#4166", 3f);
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
