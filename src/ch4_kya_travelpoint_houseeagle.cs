/*
 * When helper ch4cyrenefortress is 2, interacting shows a popup and moves main4_5 from 4 to 5 and
 * side4_101 from 8 to 10, each only from that exact state. Otherwise, controls lock while a popup
 * plays. Bark01, reached by name through ScriptShadows.wait, then re-enables them and loads
 * ch4_house_of_eagle.
 */
using UnityEngine;

public class ch4_kya_travelpoint_houseeagle : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch4cyrenefortress") == 2)
		{
			ScriptShadows.add_player_popup("#17604", 3.0f, VoiceoverManager.Priority.High, null, true);
			if (Script.quest.getQuestState("main4_5") == 4)
			{
				Script.quest.setQuestState("main4_5", 5);
			}
			if (Script.quest.getQuestState("side4_101") == 8)
			{
				Script.quest.setQuestState("side4_101", 10);
			}
		}
		else
		{
			ScriptShadows.disable_controls();
			ScriptShadows.wait(ScriptShadows.add_player_popup("#12628", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_travelpoint_houseeagle", "Bark01");
		}
	}
	
	public static void Bark01()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.load_level("ch4_house_of_eagle", "ch4_he_travelpoint_kyallisar_flag", true);
	}
}
