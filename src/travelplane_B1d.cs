/*
 * Travel plane that takes the player to travelpoint_C1_flag behind a black fade and shows map name
 * "#2516".
 */
using UnityEngine;

public class travelplane_B1d : ObjectScript
{
    public travelplane_B1d()
    {

    }

	public override void OnDeath()
	{
		
	}

	public override void OnHit(float damage)
	{
		
	}

    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        // Controls remain disabled from this call until the FadeOut callback re-enables them.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
    }

    public static void FadeIn()
    {
        ScriptShadows.teleport_player("travelpoint_C1_flag");
        ScriptShadows.map_entering("#2516");
    }

    public static void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
