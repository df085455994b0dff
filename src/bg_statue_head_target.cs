/*
 * Trigger zone that makes bg_statue_head attackable and interactable while the player is inside
 * and stopinfn_side1_1022 is at 2 or 3. It moves the quest from 2 to 3 on entry.
 */
using UnityEngine;

public class bg_statue_head_target : Trigger
{
	
    public bg_statue_head_target() { }
    
    public void OnTriggerEnter(Collider col)
    {
        if(IsPlayerTag(col))
        {
        if(Script.quest.getQuestState("stopinfn_side1_1022")> 1 && Script.quest.getQuestState("stopinfn_side1_1022") < 4)
	        {
                if(Script.quest.getQuestState("stopinfn_side1_1022")==2)
                {
	               Script.quest.setQuestState("stopinfn_side1_1022",3);
                }
                Script.obj.makeAttackable("bg_statue_head", true);
                Script.obj.makeInteractable("bg_statue_head", true);
	        }
        }
    }
    
    public void OnTriggerExit(Collider col)
    {
        if(IsPlayerTag(col))
        {
            // Exit disables the head without checking the quest, so the head can only be hit from
            // inside the zone.
            Script.obj.makeAttackable("bg_statue_head", false);
            Script.obj.makeInteractable("bg_statue_head", false);
        }
    }
}
