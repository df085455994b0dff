/*
 * This switch is revealed and enabled by ch2_ka_stojan2_light_small. Unless helper
 * ch2_ka_airelemental is already 3, interaction sets it to 2, opens a portal effect, disables the
 * switch and lowers it. Half a second later, TempDelay spawns the lightning elemental at its
 * helper.
 */
using UnityEngine;

public class ch2_ka_stojan_light_small : ObjectScript
{
	//==========================================
	
	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("ch2_ka_airelemental") != 3)
		{
			Script.quest.setQuestHelperState("ch2_ka_airelemental",2);
			Script.fx.spawnFX("fx_element_portal_air_spawner","elemental_lightning_sacr_helper",false);
			ScriptShadows.disable_interaction("ch2_ka_stojan_light_small");
			ScriptShadows.stop_particle("6562 PN_evanger_spawn_01");
			GetComponent<ObjectAnimator>().PlayAnimation("down",true);
			Script.CallWithDelay(0.5f,TempDelay);
		}
	}
	
	public static void TempDelay()
	{
		ScriptShadows.spawn_actor_object("elemental_lightning_sacr_helper","elemental_lightning_sacr","elemental_lightning_sacr","",1.0f,0,0);
	}
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
