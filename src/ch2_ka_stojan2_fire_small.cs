/*
 * Places the fire sigil that ch2_ka_stojan_fire_big hands out. If the player holds it, interaction
 * spends one, raises helper ch2_ka_sigilfire from 2 to 3, shows the rune, disables this pedestal
 * and starts RevealSwitch. The coroutine then pans the camera, opens the wall and raises the
 * ch2_ka_stojan_fire_small switch.
 */
using UnityEngine;
using System.Collections;

public class ch2_ka_stojan2_fire_small : ObjectScript
{
	//==========================================
	
	public override void OnInteract()
	{
		if (ScriptShadows.has_item("special_sigilfire"))
		{
			ScriptShadows.remove_item("special_sigilfire",1);
			Script.quest.setQuestHelperState("ch2_ka_sigilfire",3);
			Script.showHelperObject("sigil_rune_fire_1");
			Script.fx.spawnFX("fx_sigil_placement_fire","fx_sigil_placement_fire",false);
			ScriptShadows.disable_interaction("ch2_ka_stojan2_fire_small");
			Game.DoCoroutine(RevealSwitch());
		}
	}
	
	public IEnumerator RevealSwitch()
	{
		yield return new WaitForSeconds(1.5f);
		Script.camera.cameraTransition("fire_sigil_cam_helper",
									   1.0f,
		                               3.5f,
									   1.0f,
									   0.1f,
		                               true,
		                               false,
		                               true);
		yield return new WaitForSeconds(1.0f);
        Script.playHelperAnimation("fire_sigil_wall","open");
		Script.fx.spawnFX("sfx_stone_slideout_wall_spawner","fire_sigil_cam_helper",false);		
		yield return new WaitForSeconds(2.0f);
		Script.cutscene.playObjectAnimation("ch2_ka_stojan_fire_small","upInit",true);
		Script.fx.spawnFX("sfx_stone_slideout_switch_spawner","fire_sigil_cam_helper",false);
		yield return new WaitForSeconds(1.0f);
		// Interaction on the raised switch is enabled last, 5.5 seconds after placement (1.5 + 1 +
		// 2 + 1), once its upInit animation has played.
		ScriptShadows.enable_interaction("ch2_ka_stojan_fire_small");
	}
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
