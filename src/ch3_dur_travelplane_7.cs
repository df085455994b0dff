/*
 * Teleports the player behind a black fade. OnInteract locks controls and starts the fade. FadeIn
 * sends the player to travelpoint_7b when toInterier is set, otherwise to travelpoint_7a, and
 * FadeOut restores controls.
 */
using UnityEngine;

public class ch3_dur_travelplane_7 : ObjectScript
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
			ScriptShadows.teleport_player("travelpoint_7b");
			ScriptShadows.map_entering("#200819");
		}
		else
		{
			ScriptShadows.teleport_player("travelpoint_7a");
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
