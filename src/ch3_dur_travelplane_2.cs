/*
 * Moves the player between travelpoint_2a and travelpoint_2b under a black fade. Controls are
 * locked in OnInteract, the teleport happens in FadeIn (toInterier picks the b point), and FadeOut
 * unlocks controls.
 */
using UnityEngine;


public class ch3_dur_travelplane_2 : ObjectScript
{
	public bool toInterier = false;

	public override void OnInteract()
	{
		ScriptShadows.disable_controls();
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, new GuiFaderController.OnEndCallback(FadeIn), new GuiFaderController.OnEndCallback(FadeOut));
	}

	public void FadeIn()
	{
		if (toInterier)
		{
			ScriptShadows.teleport_player("travelpoint_2b");
			ScriptShadows.map_entering("#200819");
		}
		else
		{
			ScriptShadows.teleport_player("travelpoint_2a");
			ScriptShadows.map_entering("#2525");
		}
	}

	// Fade Controls to on
	public void FadeOut()
	{
		ScriptShadows.enable_controls();
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
