/*
 * When the player enters the trigger, shows a one-time popup while main3_8 is below 9 and the
 * balefire timer helper is 1. If main3_8 is 3, it moves to 5 when ch3krek is 2 and to 4 otherwise.
 */
using UnityEngine;

public class ch3_dur_balefire : Trigger {
	
	public void OnTriggerEnter (UnityEngine.Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestState("main3_8") < 9 && Script.quest.getQuestHelperState("ch3_dur_balefire_timer") == 1)
			{
				ScriptShadows.add_player_popup("#11558", 3.0f, VoiceoverManager.Priority.High, null, true);  
				// Moving the timer off 1 keeps the popup from firing again on later entries.
				Script.quest.setQuestHelperState("ch3_dur_balefire_timer", 2);
				ScriptShadows.wait(6, "ch3_dur_balefire", "StopBark");
			}
			
			if(Script.quest.getQuestState("main3_8") == 3)
			{
				if(Script.quest.getQuestHelperState("ch3krek") == 2)
				{
					Script.quest.setQuestState("main3_8", 5);
				}
				else
				{
					Script.quest.setQuestState("main3_8", 4);
				}
			}
		}
	}
	
	/// <summary>
	/// Called by name six seconds after the popup, so it must stay public static with this exact
	/// name.
	/// </summary>
	public static void StopBark()
	{
		Script.quest.setQuestHelperState("ch3_dur_balefire_timer", 10);
	}
}
