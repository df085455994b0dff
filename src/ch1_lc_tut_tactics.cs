/*
 * Shows the Tactics tutorial message the first time a collider tagged "player" enters; the int
 * flag stays at 1 afterwards, so later entries do nothing.
 */
using UnityEngine;

public class ch1_lc_tut_tactics : Trigger
{
	private int ch1_lc_tut_tactics_enter;

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("player") && this.ch1_lc_tut_tactics_enter == 0)
		{
			this.ch1_lc_tut_tactics_enter = 1;
			TutorialManager.Show(TutorialMessageType.Tactics, false);
		}
	}
}
