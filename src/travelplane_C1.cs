/*
 * Travel plane that takes the player to travelpoint_B1d_flag behind a black fade and shows map
 * name "#2515".
 */
using UnityEngine;

public class travelplane_C1 : ObjectScript
{
	public travelplane_C1()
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
        // Controls remain disabled until the FadeOut callback restores them.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
    }
    public static void FadeIn()
    {
        ScriptShadows.teleport_player("travelpoint_B1d_flag");
        ScriptShadows.map_entering("#2515");
    }

    public static void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
