/*
 * When the player enters, moves quest main1_3 from active to succeeded and leaves any other state
 * alone.
 */
using UnityEngine;

public class h_startbox : Trigger {

	private bool m_triggered = false;
	
	public void OnTriggerEnter(Collider col) {
		if (!IsPlayerTag(col))
		return;
		
		if(Script.quest.getQuestState("main1_3") == (int)QuestManager.STATE.ACTIVE)
			Script.quest.setQuestState("main1_3", (int)QuestManager.STATE.SUCCEEDED);
	}
}
