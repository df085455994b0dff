/*
 * Moves the player between three interior floors through a fade to black. OnInteract locks the
 * controls and starts the fade with FadeIn and FadeOut as its two callbacks. FadeIn teleports the
 * player to the marker picked by travelType, and FadeOut gives the controls back.
 */
using UnityEngine;

//foot typename="dlc_arc_travelpoint_interier" guid="fcb6b520-3267-4528-9263-a3164709f0f1"
public class dlc_arc_travelpoint_interier : ObjectScript
{
    /// <summary>
    /// Set per placed object. Floor 2 has two arrival markers: _A when arriving from floor 1 and _B
    /// when arriving from floor 3.
    /// </summary>
    public enum TravelType
    {
        From1To2 = 0,
        From2To3 = 1,
        From3To2 = 2,
        From2To1 = 3
    }

    /* Public variables */
    public TravelType travelType;
    //------------------------------------------
	public override void OnInteract ()
	{
        // Controls stay locked until the fader calls FadeOut.
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
    }

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

    //------------------------------------------
    public void FadeIn()
    {
        // A travelType outside the four cases teleports nobody, but FadeOut still unlocks the
        // controls.
        switch(travelType)
        {
            case TravelType.From1To2:
                Script.actor.actorTeleport(Game.player, "travelpoint_F2_A");
                break;
            case TravelType.From2To1:
                Script.actor.actorTeleport(Game.player, "travelpoint_F1");
                break;
            case TravelType.From2To3:
                Script.actor.actorTeleport(Game.player, "travelpoint_F3");
                break;
            case TravelType.From3To2:
                Script.actor.actorTeleport(Game.player, "travelpoint_F2_B");
                break;
        }
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
