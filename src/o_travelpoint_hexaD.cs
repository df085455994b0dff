/*
 * A travel point into ch2_hexapod_cave at the out-D flag; in MILESTONE2 demo mode it only shows an
 * info bar message instead.
 */
using UnityEngine;

public class o_travelpoint_hexaD : ObjectScript
{
	public o_travelpoint_hexaD()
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
        if (Game.demo_mode == Game.GAME_MODE.MILESTONE2)
        {
            InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info);
            return;
        }

        ScriptShadows.load_level("ch2_hexapod_cave", "ch2_sc_travelpoint_out_d_flag");
	}
}
