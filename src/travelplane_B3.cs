/*
 * Travel plane that takes the player to travelpoint_A3_flag behind a black fade and shows map name
 * "#2514".
 */
using UnityEngine;

public class travelplane_B3 : ObjectScript
{
	public travelplane_B3()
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
        ScriptShadows.teleport_player("travelpoint_A3_flag");
        ScriptShadows.map_entering("#2514");
    }

    public static void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
