/*
 * On player entry, completes the earlier main quest step once after a delay of 2. It starts quest
 * main1_3 after a delay of 4 while that quest is still hidden.
 */
using UnityEngine;

public class hc_startbox : Trigger {

	
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;

		if (Script.quest.getQuestHelperState("house_cellar_1st_time") == 1)
		{
			Script.quest.setQuestHelperState("house_cellar_1st_time", 2);
			Script.CallWithDelay(2, FirstQuestDone);
		}

		if (Script.quest.getQuestState("main1_3") == (int)QuestManager.STATE.HIDDEN)
			Script.CallWithDelay(4, StartQuest);
	}

	/// <summary>
	/// Static so it can be handed to CallWithDelay without an instance; it sets the quest state,
	/// helper and active flag together.
	/// </summary>
	public static void StartQuest()
	{
		Script.quest.setQuestState("main1_3", (int)QuestManager.STATE.ACTIVE);

		Script.quest.setQuestHelperState("main1", 3);
		Script.quest.setQuestActive("main1_3", true);
	}

	public static void FirstQuestDone()
	{
		Script.quest.setQuestFinished( "main1_2", 8);
		Script.addExperience(50);
	}
}
