/*
 * Shows one of three popups over the guard on interaction, then ignores interactions until a four
 * second coroutine re-enables it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class guard_soldier02 : ActorScript
{
	private bool m_canBark = true;

	public override void OnInteract()
	{
		if (m_canBark)
		{
			int barkRoll = ScriptShadows.random(1, 10);
			// Rolls 1 to 3 pick the first text, 4 to 6 the second, and anything higher the third.
			if (barkRoll <= 3)
			{
				ScriptShadows.add_popup(2400, 4f, "guard_soldier02");
			}
			else if (barkRoll <= 6)
			{
				ScriptShadows.add_popup(2401, 4f, "guard_soldier02");
			}
			else
			{
				ScriptShadows.add_popup(2402, 4f, "guard_soldier02");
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
