/*
 * Runs the fourth lion statue of the puzzle, which starts headless. It accepts the
 * special_lionhead item, then lights up and runs the same solution check as the rotating statues.
 * Start hides the head and the main crystal while the statue is empty, state 1. When all five lion
 * helpers reach their target values, the coroutine locks the statues, follows the crystal spot
 * with the camera, reveals and enables the crystal and sets ch2_crystalmain_show to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_sc_lion04 : ObjectScript 
{
	public GameObject lionLightEffect;

	public override void Start()
	{	
		base.Start();
		
		if(Script.quest.getQuestHelperState("ch2_lion04_pos") == 1)
		{
			ScriptShadows.hide_object("special_missing_head");
			ScriptShadows.hide_object("ch2_sc_crystalmain_missing");
		}
		// A ch2_crystalmain_show value below 3 means the crystal has not been picked up; after
		// pickup the light stays off even in state 2.
		if(Script.quest.getQuestHelperState("ch2_lion04_pos") == 2 && Script.quest.getQuestHelperState("ch2_crystalmain_show") < 3)
		{
			lionLightEffect.SetActive(true);
		}
		else
		{
			lionLightEffect.SetActive(false);
		}
	}

	public override void OnInteract () 
	{
		if(Script.quest.getQuestHelperState("ch2_lion04_pos") == 1 && ScriptShadows.has_item("special_lionhead"))
		{
			Script.quest.setQuestHelperState("ch2_lion04_pos", 2);
			ScriptShadows.disable_interaction("ch2_sc_lion04");
			lionLightEffect.SetActive(true);
			ScriptShadows.show_object("special_missing_head");
			ScriptShadows.disable_interaction("ch2_sc_lion04");
			ScriptShadows.remove_item("special_lionhead", 1);
			Game.DoCoroutine(checkPuzzleSolution(1.0f));
		}
	}
	
	IEnumerator checkPuzzleSolution(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Target values: lions 1, 2 and 5 at 3, lions 3 and 4 at 2. If the check fails, nothing is
		// re-enabled here, since this statue's interaction was already turned off when the head
		// was placed.
		if(Script.quest.getQuestHelperState("ch2_lion01_pos") == 3 && 
			Script.quest.getQuestHelperState("ch2_lion02_pos") == 3 && 
			Script.quest.getQuestHelperState("ch2_lion03_pos") == 2 && 
			Script.quest.getQuestHelperState("ch2_lion04_pos") == 2 && 
			Script.quest.getQuestHelperState("ch2_lion05_pos") == 3)
		{	
			Game.player.StopMovement (false);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();

			if (!ScriptShadows.is_dreamworld())
			{
				ScriptShadows.switch_to_player("spirit", false);

				yield return new WaitForSeconds(1.0f);
			}

			ScriptShadows.disable_interaction("ch2_sc_lion01");
			ScriptShadows.disable_interaction("ch2_sc_lion02");
			ScriptShadows.disable_interaction("ch2_sc_lion03");
			ScriptShadows.disable_interaction("ch2_sc_lion05");
			ScriptShadows.disable_interaction("ch2_sc_lion04");
			
			ScriptShadows.follow_actor("ch2_sc_crystalmain_helper");
			yield return new WaitForSeconds(1.0f);
			Script.fx.spawnFX("fx_maincrystal_appears", "ch2_sc_crystalmain_helper");
			yield return new WaitForSeconds(0.5f);
			ScriptShadows.show_object("ch2_sc_crystalmain");
			ScriptShadows.enable_interaction("ch2_sc_crystalmain");
			Script.quest.setQuestHelperState("ch2_crystalmain_show", 2);
			yield return new WaitForSeconds(2.0f);
			// The camera goes back to following the player and is reset after the crystal has
			// shown for 2 s.
			Script.camera.cameraFollowPlayer();
			Script.camera.cameraReset();
			yield return new WaitForSeconds(0.3f);
			ScriptShadows.enable_cutscene_skip();
			ScriptShadows.enable_controls();
		}
	}
	
	public override void OnHit (float damage) { }
	public override void OnDeath() { }
}
