/*
 * Moves the player between the bastion interior and the border map behind a fade. Controls are
 * locked on interaction. The teleport and map-entry call run in the first callback passed to Fade,
 * and controls return in the second.
 */
using UnityEngine;

public class ch5_border_travelpoint_bastion : ObjectScript
{
	/// <summary>
	/// Set per placed object: true selects the flag and map entry named for the bastion side, false
	/// those named for the border side.
	/// </summary>
	public bool toInterier = false;

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.disable_controls();
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, new GuiFaderController.OnEndCallback(FadeIn), new GuiFaderController.OnEndCallback(FadeOut));
	}

	public void FadeIn()
	{
		if (toInterier)
		{
			ScriptShadows.teleport_player("ch5_bastion_travelpoint_border_flag");
			ScriptShadows.map_entering("#200861");
		}
		else
		{
			ScriptShadows.teleport_player("ch5_border_travelpoint_bastion_flag");
			ScriptShadows.map_entering("#200860");
		}
	}

	public void FadeOut()
	{
		ScriptShadows.enable_controls();
	}
}
