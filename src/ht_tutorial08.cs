/*
 * Sets quest ishkai_side1_109 to state 8 on the first player entry; m_entered blocks repeats for
 * this instance.
 */
using UnityEngine;

public class ht_tutorial08 : Trigger
{
	private bool m_entered = false;
	
	public void OnTriggerEnter(Collider col)
	{			
		// activate step
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			Script.quest.setQuestState("ishkai_side1_109", 8);
		}		
	}
}
