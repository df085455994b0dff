/*
 * Travel plane that takes the player to travelpoint_B1u_flag behind a black fade and shows map
 * name "#2514" on arrival.
 */
using UnityEngine;

public class travelplane_A1 : ObjectScript
{
	public travelplane_A1()
	{

	}

    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        // FadeIn and FadeOut are passed to the fader as callbacks. Controls stay disabled until
        // FadeOut re-enables them.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
    }

    public static void FadeIn()
    {
        ScriptShadows.teleport_player("travelpoint_B1u_flag");
        ScriptShadows.map_entering("#2515");
    }

    public static void FadeOut()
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
