/*
 * Moves the player through the tunnel behind a fade to black. Controls are turned off first.
 * GuiFaderController.Fade receives FadeIn as its first callback, which teleports the player to
 * tunnel_exit, and FadeOut as its second, which returns control. The controls stay off until the
 * fader calls FadeOut.
 */
using UnityEngine;

public class ch3_hc_travelpoint_tunnel : ObjectScript
{
    public ch3_hc_travelpoint_tunnel() : base()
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
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, new GuiFaderController.OnEndCallback(FadeIn), new GuiFaderController.OnEndCallback(FadeOut));
    }

    public void FadeIn()
    {
        Script.actor.actorTeleport(Game.player, "tunnel_exit");
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
