using UnityEngine;

/// <summary>
/// Raises main0_1 to 20 when the player enters. It never lowers a later state.
/// </summary>
public class pr_rsm_quest20 : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestState("main0_1") < 20)
			{
				Script.quest.setQuestState("main0_1", 20);
			}
		}

	}
}
