/*
 * Shows a fixed three second popup over the guard on interaction, and ignores further interactions
 * until a four second coroutine re-enables it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class guard_soldier01 : ActorScript
{
	private bool m_canBark = true;

	public override void OnInteract()
	{
		if (m_canBark)
		{
			ScriptShadows.add_actor_popup("guard_soldier01", "#4160", 3f);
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
