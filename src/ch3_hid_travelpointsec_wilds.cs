/*
 * Interacting loads "ch3_taymurian_wilds2" at "ch3_tw_travelpoint_hiddensecr_flag", except in
 * MILESTONE2 demo mode, where it only shows an info bar notice.
 */
using UnityEngine;

public class ch3_hid_travelpointsec_wilds : ObjectScript {
		
	public override void OnDeath(){}

	public override void OnHit(float damage){}

	public override void OnInteract()
	{
		if(Game.demo_mode == Game.GAME_MODE.MILESTONE2)
		{
			InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt, null);
			return;
		}
		ScriptShadows.load_level("ch3_taymurian_wilds2", "ch3_tw_travelpoint_hiddensecr_flag", true);
	}
}
