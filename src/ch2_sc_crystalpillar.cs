/*
 * Places the dark crystal into the pillar to open the energy bridge. Start restores the placed
 * crystal and the light path from ch2_crystalbridge_show. OnInteract consumes the item, records
 * state 2 and runs showBridge, a timed cutscene that spawns the bridge effect, removes the two
 * blocking obstacles, lights the path and autosaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_sc_crystalpillar : ObjectScript 
{
	public GameObject bridgeLightPath;
	
	public override void Start()
	{	
		base.Start();
		
		if(Script.quest.getQuestHelperState("ch2_crystalbridge_show") == 2)
		{		
			ScriptShadows.show_object("ch2_sc_crystalmain_missing");
			bridgeLightPath.SetActive(true);
		}
		else
		{
			ScriptShadows.hide_object("ch2_sc_crystalmain_missing");
			bridgeLightPath.SetActive(false);
		}
	}

	public override void OnInteract () 
	{
		if(ScriptShadows.has_item("special_darkcrystal"))
		{
			ScriptShadows.remove_item("special_darkcrystal", 1);
			ScriptShadows.show_object("ch2_sc_crystalmain_missing");
			ScriptShadows.disable_interaction("ch2_sc_crystalmain_missing");
			ScriptShadows.disable_interaction("ch2_sc_crystalpillar");		
			// The state is written before the cutscene starts, so a later Start still shows the
			// placed crystal and the light path.
			Script.quest.setQuestHelperState("ch2_crystalbridge_show", 2);
			
			Game.DoCoroutine(showBridge(0.5f));
		}
	}
	
	IEnumerator showBridge(float delay)
	{
		// Counting from the interaction, the waits are delay + 1 + 1 + 0.5 seconds, 3 s with the
		// 0.5 passed in, before controls return.
		yield return new WaitForSeconds(delay);

		Game.player.StopMovement (false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

		Script.camera.cameraTransition("ch2_sc_camera_helper2", 1.0f, 2.0f, 1.0f, 0.0f, true, false, true);
		yield return new WaitForSeconds(1.0f);
		Script.fx.spawnFX("fx_light_bridge", "ch2_sc_energybridge_helper");
		ScriptShadows.remove_obstacle("ch2_sc_energybridge_kolizia");
		ScriptShadows.remove_obstacle("ch2_sc_energybridge_kolizia2");
		yield return new WaitForSeconds(1.0f);
		bridgeLightPath.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		ScriptShadows.autosave(false);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
	}
	
	public override void OnHit (float damage) { }
	public override void OnDeath() { }
}
