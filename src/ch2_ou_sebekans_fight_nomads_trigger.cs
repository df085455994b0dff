/*
 * On the first player entry this marks itself used. Only outside the dreamworld does it then play
 * a cutscene: the camera moves to a warrior and, 0.4 seconds later, three sebekans and three
 * nomads are set to attack each other in pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_ou_sebekans_fight_nomads_trigger : Trigger
{	
	private bool		 m_triggeredCs;
	
	public void OnTriggerEnter(Collider col)
	{
        if (m_triggeredCs)
            return;

		if (IsPlayerTag(col))
		{			
            // The flag is set before the dreamworld check, so entering while in the dreamworld
            // uses up the trigger and the cutscene never plays from it.
            m_triggeredCs = true;

            if(!ScriptShadows.is_dreamworld())              
                StartCoroutine(SebekansFightNomadsCutscene());			
		}
	}
    
    private IEnumerator SebekansFightNomadsCutscene()
    {
        Script.camera.cameraTransition("sebekan_warrior_cs_3_1", 1.0f, 4f, 1.0f, 4.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(0.4f);

        // Each pairing is issued in both directions, so each of the six fighters has one target.
        Script.actor.attackTarget("sebekan_warrior_cs_3_1", "nomad_warrior_cs_3_1");
        Script.actor.attackTarget("sebekan_mage_cs_3_2", "nomad_warrior_cs_3_2");
        Script.actor.attackTarget("sebekan_mage_cs_3_1", "nomad_warrior_cs_3_3");
        Script.actor.attackTarget("nomad_warrior_cs_3_1", "sebekan_warrior_cs_3_1");
        Script.actor.attackTarget("nomad_warrior_cs_3_2", "sebekan_mage_cs_3_2");
        Script.actor.attackTarget("nomad_warrior_cs_3_3", "sebekan_mage_cs_3_1");
    }
}
