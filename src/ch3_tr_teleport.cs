/*
 * Interaction disables controls and runs a 0.5s/0.5s game-black-game fade. FadeIn teleports the
 * player to teleportPoint while the screen is black. FadeOut re-enables controls and, only for
 * "island_6_point", autosaves once per instance.
 */
using UnityEngine;

public class ch3_tr_teleport : ObjectScript
{
    public string teleportPoint;
    private bool _autosaved = false;

    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 0.5f, FadeIn, FadeOut);
    }

    public void FadeIn()
    {
        ScriptShadows.teleport_player(teleportPoint);
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();

        // The flag limits this autosave to the first arrival at island_6_point.
        if (!_autosaved && teleportPoint == "island_6_point")
        {
            ScriptShadows.autosave(false);
            _autosaved = true;
        }
    }

    public override void OnDeath()
    {

    }
    public override void OnHit(float damage)
    {

    }
}
