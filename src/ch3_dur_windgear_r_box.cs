/*
 * Shows a hint popup when the player enters and uses "ch3_dur_windgear_r_timer" as a cooldown. It
 * is set to 2, and ResetFireBark, scheduled through ScriptShadows.wait with 8, sets it back to 1.
 * While "ch3windlass" is not 2, one hint shows; after that, another shows only while the right
 * gear is unturned.
 */
using UnityEngine;

public class ch3_dur_windgear_r_box : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch3_dur_windgear_r_timer") == 1)
			{
				if (Script.quest.getQuestHelperState("ch3windlass") == 2)
				{
					if (Script.quest.getQuestHelperState("ch3_dur_windgear_r_activate") == 1)
					{
						// 4233 window gear activation
						ScriptShadows.add_player_popup("#11559",3.0f,VoiceoverManager.Priority.High,null,true);
						Script.quest.setQuestHelperState("ch3_dur_windgear_r_timer",2);
						ScriptShadows.wait(8,"ch3_dur_windgear_r_box","ResetFireBark");
					}
				}
				else
				{
					ScriptShadows.add_player_popup("#11560",3.0f,VoiceoverManager.Priority.High,null,true);
					Script.quest.setQuestHelperState("ch3_dur_windgear_r_timer",2);
					ScriptShadows.wait(8,"ch3_dur_windgear_r_box","ResetFireBark");
				}
			}
		}
	}

	/// <summary>
	/// Once the right gear is turned, the timer stays at 2 and the popups stop for good.
	/// </summary>
	public static void ResetFireBark()
	{
		if (Script.quest.getQuestHelperState("ch3_dur_windgear_r_activate") == 1)
		{
			Script.quest.setQuestHelperState("ch3_dur_windgear_r_timer",1);
		}
	}
}
