/*
 * When the player enters, raises quest kogog_side2_105 to state 7 if it is lower and, 1.5 seconds
 * later, shows a low-priority bark over the player. The bark is scheduled only together with the
 * raise, so re-entering does not repeat it.
 */
using UnityEngine;

public class ch2_ka_quest_doorbox_03 : Trigger
{
	//=============================================
	
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;
		
		if (Script.quest.getQuestState("kogog_side2_105") < 7)
		{
			Script.quest.setQuestState("kogog_side2_105",7);
			Script.CallWithDelay(1.5f,Bark);
		}
	}
	
	public static void Bark()
	{
		Script.showBark(Game.player,17606,2.0f,false,false,VoiceoverManager.Priority.Low);
	}
}
