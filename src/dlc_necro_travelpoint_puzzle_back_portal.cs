using UnityEngine;
using System;

//foot typename="dlc_necro_travelpoint_puzzle_back_portal" guid="c890e905-7be0-4dcc-9d7b-37a96d1aabff"
public class dlc_necro_travelpoint_puzzle_back_portal : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
		// Controls come back only in FadeOut, once the screen is visible again.
		ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
	//foot region="Object Script end"
	//foot region="Foot end"

    //------------------------------------------
    public void FadeIn()
    {
        Script.actor.actorTeleport(Game.player, "travelpoint_boss_area_back");
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
    }
}
