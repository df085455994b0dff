/*
 * On player entry, moves quest heirloom_side1_103 to state 11 whenever its state is from 2 to 10.
 */
using UnityEngine;

public class ch1_gos_startbox : Trigger 
{
	public void OnTriggerEnter(Collider col)
    {
		if(!IsPlayerTag(col))
		{
			return;
		}
		
		int heirloom_state = Script.quest.getQuestState("heirloom_side1_103");
		if(heirloom_state > 1 && heirloom_state < 11)
			Script.quest.setQuestState("heirloom_side1_103",11);
	}
}
