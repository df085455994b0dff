/*
 * When the player enters, raises quest kogog_side2_105 to state 3, but only if it is currently
 * lower.
 */
using UnityEngine;

public class ch2_ka_quest_doorbox_01 : Trigger
{
	//=============================================
	
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;
		
		if (Script.quest.getQuestState("kogog_side2_105") < 3)
		{
			Script.quest.setQuestState("kogog_side2_105",3);
		}
	}
}
