/*
 * The player entering triggers a one-time bark only when helper ch4_lychcragbark is 1 and ch4drink
 * isn't 4. It moves the helper to 2, which arms the griffin trigger. The line chosen depends on
 * whether main4_8 is past 1.
 */
using UnityEngine;

public class ch4_kya_lychcrag01 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch4_lychcragbark") == 1)
			{
				if (Script.quest.getQuestHelperState("ch4drink") != 4)
				{
					Script.quest.setQuestHelperState("ch4_lychcragbark", 2);
					if (Script.quest.getQuestState("main4_8") > 1)
					{
						ScriptShadows.add_player_popup("#12655", 3.0f, VoiceoverManager.Priority.High, null, true);
					}
					else
					{
						ScriptShadows.add_player_popup("#12656", 3.0f, VoiceoverManager.Priority.High, null, true);
					}
				}
			}
		}
	}
}
