/*
 * Plays a camera sweep over the nomad camp the first time the player enters. Cutscene waits for
 * the given delay, leaves the dream world if needed, moves the camera to the first helper, and
 * sends three patrol actors to their patrol points as roamers, the third one a second later. Two
 * seconds after that, the camera moves to the second helper and controls return.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
		
public class ch2_nc_nomad01_trigger : Trigger
{
	private bool m_entered = false;
	
    public void OnTriggerEnter(Collider col)
    {
		if (IsPlayerTag(col) && !m_entered)
		{
            m_entered = true;
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            // The 0.3-second delay is passed in and applied as the first wait in Cutscene.
            Game.DoCoroutine(Cutscene(0.3f));
        }
	}
	
	public IEnumerator Cutscene(float delay)
	{   yield return new WaitForSeconds(delay);
        if (ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_main_char();
            yield return new WaitForSeconds(0.5f);
        }

        Script.camera.cameraTransition("ch2_nc_nomad_camp_helper_01", 1.0f, 3.0f, 1.0f, 0.1f,true,false,false,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect);

        // Helpers and actors are looked up by name. The patrol order is skipped when the helper is
        // missing, and the AI type is set only when the actor exists.
        Helper h=Script.getHelper("nomad_patrol_point_01");
		Actor a=Script.actor.getActor("nomad_patrol_01");
		if (h != null) { Script.actor.patrolActorTo(a, h.transform); }
        if (a) { Script.actor.setAiType(a.uniqueName, AIController.AIType.Roamer); }
		h=Script.getHelper("nomad_patrol_point_02");
		a=Script.actor.getActor("nomad_patrol_02");
		if (h != null) { Script.actor.patrolActorTo(a, h.transform); }
        if (a) { Script.actor.setAiType(a.uniqueName, AIController.AIType.Roamer); }

        yield return new WaitForSeconds(1.0f);

        h=Script.getHelper("nomad_patrol_point_03");
		a=Script.actor.getActor("nomad_patrol_03");
		if (h != null) { Script.actor.patrolActorTo(a, h.transform); }
        if (a) { Script.actor.setAiType(a.uniqueName, AIController.AIType.Roamer); }
        
        // Adding the earlier 1-second wait, the second camera move comes 3 seconds after the
        // first.
        yield return new WaitForSeconds(2.0f);


        Script.camera.cameraTransition("ch2_nc_nomad_camp_helper_02", 1.0f, 2.0f, 1.0f, 0.1f,true,false,true,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect);

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
