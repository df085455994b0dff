/*
 * The first player entry sets main1_2 to 4, the value ch1_st_puzzle_end waits for. m_entered stops
 * repeats.
 */
using UnityEngine;

public class ch1_st_puzzle_start : Trigger 
{
    private bool m_entered = false;
	public virtual void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag (col) && !m_entered)
		{
            m_entered = true;
            
			Script.quest.setQuestState("main1_2",4);
		}
    }
}
