/*
 * Interacting disables controls and starts a black fade, passing FadeIn and FadeOut as its two end
 * callbacks. FadeIn teleports to the interior flag or the outer one, depending on toInterier.
 * FadeOut re-enables controls and autosaves only when leaving the interior.
 */
using UnityEngine;

public class ch2_un_travelpoint_bsp2 : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.disable_controls();
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, new GuiFaderController.OnEndCallback(this.FadeIn), new GuiFaderController.OnEndCallback(this.FadeOut));
	}

	public void FadeIn()
	{
		if (this.toInterier)
		{
			ScriptShadows.teleport_player("ch2_un_travelpoint_bsp2_flag");
			return;
		}
		ScriptShadows.teleport_player("ch2_bsp_travelpoint_under_b_flag");
	}

	public void FadeOut()
	{
		ScriptShadows.enable_controls();
		if (!this.toInterier)
		{
			ScriptShadows.autosave(false);
		}
	}

	public bool toInterier = false;
}
