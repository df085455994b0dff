/*
 * A travel point that loads ch2_ruins at its main travel point flag, except in MILESTONE2 demo
 * mode, where it only shows an info bar message.
 */
using UnityEngine;

public class o_travelpoint_ruins : ObjectScript
{
	public o_travelpoint_ruins()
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

        ScriptShadows.load_level("ch2_ruins", "travelpoint_main_flag");
	}
}
