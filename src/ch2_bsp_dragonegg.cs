/*
 * Interacting with the egg while egg_side2_104_2 is at most 5 runs Griffin01, a cutscene with
 * controls locked. It plays party popups, turns the egg into an item, spawns the griffin mother at
 * the egg box spawner and moves the quest to 6. It then restores controls and calls Griffin02 for
 * follow-up lines. OnHit and OnDeath are empty and skip the base handlers.
 */
using UnityEngine;
using System.Collections;
public class ch2_bsp_dragonegg : ObjectScript
{
	public override void OnInteract()
	{
		// At 6 or above the cutscene is blocked; Griffin01 also hides the egg and disables its
		// interaction.
		if (Script.quest.getQuestState("egg_side2_104_2") <= 5)
		{
			Game.DoCoroutine(Griffin01());
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public IEnumerator Griffin01()
	{
		// Controls and menu opening stay off for the whole sequence and are restored just before
		// Griffin02.
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		// Each popup overwrites delay, so the wait uses the last enabled member in Kalig, eria,
		// archer order; with none enabled it stays 0.1 seconds.
		float delay = 0.1f;
		if ((ScriptShadows.is_enabled_player("Kalig")))
		{
			delay = ScriptShadows.add_player_popup("#5613",2f,VoiceoverManager.Priority.High,null,true);
		}
		if ((ScriptShadows.is_enabled_player("eria")))
		{
			delay = ScriptShadows.add_player_popup("#5614",2f,VoiceoverManager.Priority.High,null,true);
		}
		if ((ScriptShadows.is_enabled_player("archer")))
		{
			delay = ScriptShadows.add_player_popup("#5615",2f,VoiceoverManager.Priority.High,null,true);
		}
		yield return new WaitForSeconds(delay);
		ScriptShadows.add_item("special_griffinegg",string.Empty,null,false);
		// Hides this egg actor by its own uniqueName once the item has been granted.
		Script.actor.enableActor(false,m_object.uniqueName);
		ScriptShadows.disable_interaction("ch2_bsp_dragonegg");
		Script.quest.setQuestHelperState("ch2_griffinegg_active",1);
		yield return new WaitForSeconds(1f);
		Script.fx.spawnFX("fx_griffinMother_beforeSpawn_sound_spawner","ch2_bsp_dragoneggbox_spawner",false);
		yield return new WaitForSeconds(2.5f);
		Script.camera.cameraTransition("ch2_bsp_dragoneggbox_spawner",0.5f,3f,0.5f,1f,true,false,true,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect);
		AIController ai = Script.actor.spawner.spawnWith<griffin_mother>("griffin_mother_spawner","griffin_mother 10","ch2_bsp_dragoneggbox_spawner",0,-1) as AIController;
		ai.Summon();
		yield return CutsceneWait.WaitForSeconds(4f);
		// Only states past 1 move to 6; at 0 or 1 the state stays, though the egg is gone either
		// way.
		if ((Script.quest.getQuestState("egg_side2_104_2") > 1))
		{
			Script.quest.setQuestState("egg_side2_104_2",6);
		}
		GuiMain.Instance.disableMenuOpening = false;
		ScriptShadows.enable_controls();
		Griffin02();
	}
	
	public static void Griffin02()
	{
		if ((ScriptShadows.is_enabled_player("Kalig")))
		{
			ScriptShadows.add_player_popup("#5616",2f,VoiceoverManager.Priority.High,null,true);
		}
		if ((ScriptShadows.is_enabled_player("eria")))
		{
			ScriptShadows.add_player_popup("#5617",2f,VoiceoverManager.Priority.High,null,true);
		}
		if ((ScriptShadows.is_enabled_player("archer")))
		{
			ScriptShadows.add_player_popup("#5618",2f,VoiceoverManager.Priority.High,null,true);
		}
	}
}
