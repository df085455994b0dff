using UnityEngine;

/// <summary>
/// Raises main0_1 to 5 when the player enters. It never lowers a later state.
/// </summary>
public class pr_rsm_quest05 : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestState("main0_1") < 5)
			{
				Script.quest.setQuestState("main0_1", 5);
			}
		}

	}
}
