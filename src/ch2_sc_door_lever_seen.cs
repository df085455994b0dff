/*
 * Moves ch2_sc_lever_seen from 1 to 2 when the player enters, with no cutscene.
 */
using UnityEngine;

public class ch2_sc_door_lever_seen : Trigger 
{	
	public void OnTriggerEnter(Collider col) {
     if ( IsPlayerTag(col) )
	 {
		if (Script.quest.getQuestHelperState("ch2_sc_lever_seen") == 1) 
			{
				Script.quest.setQuestHelperState("ch2_sc_lever_seen",  2);
			}
	 }
   }
}
