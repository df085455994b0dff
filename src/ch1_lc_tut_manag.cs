/*
 * Sets a one-time flag the first time a collider tagged "player" enters this trigger; nothing in
 * the class reads or resets the flag.
 */
using UnityEngine;

public class ch1_lc_tut_manag : Trigger
{
	private int ch1_lc_tut_manag_enter;

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("player") && this.ch1_lc_tut_manag_enter == 0)
		{
			this.ch1_lc_tut_manag_enter = 1;
		}
	}
}
