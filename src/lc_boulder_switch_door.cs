/*
 * Entering the trigger as the player raises main1_7 to 5 when it is lower; higher stages are never
 * lowered.
 */
using UnityEngine;
public class lc_boulder_switch_door : Trigger {
        
        public lc_boulder_switch_door(){}
        public void OnTriggerEnter(Collider col){
        if (IsPlayerTag(col))
	    {
	        if (Script.quest.getQuestState("main1_7") < 5)
	        {
	            Script.quest.setQuestState("main1_7", 5);
	        }
	    }
}
}
