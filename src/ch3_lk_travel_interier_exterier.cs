/*
 * Moves the player between an interior and an exterior behind a black fade, with the direction set
 * on each placed object by travelType. OnInteract locks controls and starts the fade. The fader's
 * first callback, FadeIn, teleports the player, writes the side they are now on into the
 * ch4_in_greyclaw_house helper state, and adds or removes zaar_meta. The second callback, FadeOut,
 * gives controls back.
 */
using System;
using Random = UnityEngine.Random;

public class ch3_lk_travel_interier_exterier : ObjectScript
{
    public enum LK_TRAVEL_TYPE
    {
        TO_INTERIER,
        TO_EXTERIER,
    }

    /// <summary>
    /// TO_INTERIER runs the first branch of FadeIn; TO_EXTERIER runs the else branch.
    /// </summary>
    public LK_TRAVEL_TYPE travelType = LK_TRAVEL_TYPE.TO_INTERIER;

    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {
        ScriptShadows.disable_controls();

        //fade
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, new GuiFaderController.OnEndCallback(FadeIn), new GuiFaderController.OnEndCallback(FadeOut));
    }

    public void FadeIn()
    {
        if (travelType == LK_TRAVEL_TYPE.TO_INTERIER)
        {
            ScriptShadows.teleport_player("ch4_travelpoint_interier_flag");
            Script.quest.setQuestHelperState("ch4_in_greyclaw_house", 2);

			ScriptShadows.enable_map_player ("zaar_meta");
        }
        else
        {
            ScriptShadows.teleport_player("ch4_travelpoint_exterier_flag");
            Script.quest.setQuestHelperState("ch4_in_greyclaw_house", 1);

            // If zaar_meta is in control, control moves to carissa_meta when that character is
            // enabled, otherwise to spirit. This happens before zaar_meta is removed below, so the
            // removed character is never the one in control.
            if( ScriptShadows.is_player( "zaar_meta" ) )
            {
				if( ScriptShadows.is_enabled_player( "carissa_meta" ) )
				{	
					ScriptShadows.switch_to_player( "carissa_meta", false );
				}
				else
				{
					ScriptShadows.switch_to_player( "spirit", false );
				}
            }

			ScriptShadows.disable_map_player ("zaar_meta");
        }
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
