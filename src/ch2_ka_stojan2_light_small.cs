/*
 * Places the air sigil that ch2_ka_stojan_light_big hands out. If the player holds it, interaction
 * spends one, raises helper ch2_ka_sigilair from 2 to 3, shows rune sigil_rune_light_2, disables
 * this pedestal and starts RevealSwitch. The coroutine then pans the camera, opens the wall and
 * raises the ch2_ka_stojan_light_small switch.
 */
using UnityEngine;
using System.Collections;

public class ch2_ka_stojan2_light_small : ObjectScript
{
	//==========================================
	
	public override void OnInteract()
	{
		if (ScriptShadows.has_item("special_sigilair"))
		{
			ScriptShadows.remove_item("special_sigilair",1);
			Script.quest.setQuestHelperState("ch2_ka_sigilair",3);
			Script.showHelperObject("sigil_rune_light_2");
			Script.fx.spawnFX("fx_sigil_placement_air","fx_sigil_placement_air",false);
			ScriptShadows.disable_interaction("ch2_ka_stojan2_light_small");
			Game.DoCoroutine(RevealSwitch());
		}
	}
	public IEnumerator RevealSwitch()
	{
		yield return new WaitForSeconds(1.5f);
		Script.camera.cameraTransition("light_sigil_cam_helper",
									   1.0f,
		                               3.5f,
									   1.0f,
									   0.1f,
		                               true,
		                               false,
		                               true);
		yield return new WaitForSeconds(1.0f);								   
		Script.playHelperAnimation("light_sigil_wall","open");
		Script.fx.spawnFX("sfx_stone_slideout_wall_spawner","light_sigil_cam_helper",false);
		yield return new WaitForSeconds(2.0f);
		Script.cutscene.playObjectAnimation("ch2_ka_stojan_light_small","upInit",true);
		Script.fx.spawnFX("sfx_stone_slideout_switch_spawner","light_sigil_cam_helper",false);
		yield return new WaitForSeconds(1.0f);
		// The switch is enabled only after its upInit animation has had a second, 1.5 + 1 + 2 + 1
		// = 5.5 seconds after placement.
		ScriptShadows.enable_interaction("ch2_ka_stojan_light_small");
	}
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}		
}
