/*
 * Handles the first entry of a collider tagged "player" into this trigger and shows the Targeting
 * tutorial message only when a gamepad is active.
 */
using UnityEngine;

public class ch1_lc_tut_target : Trigger
{
	private int ch1_lc_tut_targeting;

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("player") && this.ch1_lc_tut_targeting == 0)
		{
			// The flag is set before the gamepad check, so a player entering without a gamepad
			// never gets this message from this trigger, even after switching to one.
			this.ch1_lc_tut_targeting = 1;
			if (Script.IsActiveGamepad())
			{
				TutorialManager.Show(TutorialMessageType.Targeting, false);
				return;
			}
			else
			{
				return;
			}
		}
	}
}
