/*
 * When the player enters while ch2_sc_lever_seen is 1, starts a short cutscene that moves the
 * camera to the main door lever, with controls and skipping disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_sc_check_door_lever_seen : Trigger 
{	
	public void OnTriggerEnter(Collider col) {
     if ( IsPlayerTag(col) )
	 {
		if (Script.quest.getQuestHelperState("ch2_sc_lever_seen") == 1) 
			{
				Game.DoCoroutine(showLeverCutscene(0.5f));
			}
	 }
   }
   
   /// <summary>
   /// The total wait is delay + 0.5 + 4.5 seconds, so 5.5 s from the trigger. The helper moves to 2
   /// only after that, when controls come back.
   /// </summary>
   public IEnumerator showLeverCutscene(float delay)
   {
		yield return new WaitForSeconds(delay);
   		
   		Game.player.StopMovement (false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("ch2_sc_maindoor_lever", 1.5f, 1.5f, 1.5f, 0.0f, true, false, true);
        yield return new WaitForSeconds(4.5f);
        ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
        Script.quest.setQuestHelperState("ch2_sc_lever_seen",  2);
   }
}
