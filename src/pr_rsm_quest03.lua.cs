using UnityEngine;

/// <summary>
/// Raises main0_1 to 3 when the player enters. It never lowers a later state.
/// </summary>
public class pr_rsm_quest03 : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestState("main0_1") < 3)
			{
				Script.quest.setQuestState("main0_1", 3);
			}
		}

	}
}
