/*
 * Interaction shows a 3 s popup over steel_warden_02, using one key when the player is Kalig and
 * another otherwise, then blocks repeats until ResetBark re-enables it 4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class steel_warden_02 : ActorScript
{
	private bool m_canBark = true;
	
	public override void OnInteract()
	{	
		if (m_canBark)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.add_actor_popup("steel_warden_02", "#4180", 3f);
			} else
			{
				ScriptShadows.add_actor_popup("steel_warden_02", "#4181", 3f);
			}			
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
