/*
 * Shows one random popup the first time the player enters while helper "ch4_sew_deadendbox_once"
 * is 1. The helper moves to 2 before the roll, so it fires once. Random.Range(1,7) gives 1 to 6.
 * Values 1 and 2 give the same darius or falon line, and 3 and 4 give fixed lines. Values 5 and 6
 * pick by the first enabled of Kalig, eria or archer. If no listed player matches, nothing shows,
 * but the helper still advances.
 */
using UnityEngine;

public class ch4_sew_deadendbox_sw : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch4_sew_deadendbox_once") == 1)
			{
				Script.quest.setQuestHelperState("ch4_sew_deadendbox_once", 2);
				
				int randomIndex = UnityEngine.Random.Range(1,7);
				// Values 1 and 2 share one branch, so the darius or falon line has a 2 in 6
				// chance.
				if(randomIndex == 1)
				{
					if(ScriptShadows.is_learned_player("darius"))
					{
						ScriptShadows.add_player_popup("#12754", 3f, VoiceoverManager.Priority.High);	
					}
					else if(ScriptShadows.is_learned_player("falon"))
					{
						ScriptShadows.add_player_popup("#12755", 3f, VoiceoverManager.Priority.High);
					}
				}
				else if(randomIndex == 2)
				{
					if(ScriptShadows.is_learned_player("darius"))
					{
						ScriptShadows.add_player_popup("#12754", 3f, VoiceoverManager.Priority.High);	
					}
					else if(ScriptShadows.is_learned_player("falon"))
					{
						ScriptShadows.add_player_popup("#12755", 3f, VoiceoverManager.Priority.High);
					}
				}
				else if(randomIndex == 3)
				{
					ScriptShadows.add_player_popup("#12113", 3f, VoiceoverManager.Priority.High);	
				}
				else if(randomIndex == 4)
				{
					ScriptShadows.add_player_popup("#12712", 3f, VoiceoverManager.Priority.High);	
				}
				else if(randomIndex == 5)
				{
					// These branches test is_enabled_player, while values 1 and 2 test
					// is_learned_player.
					if(ScriptShadows.is_enabled_player("Kalig"))
					{
						ScriptShadows.add_player_popup("#12724", 3f, VoiceoverManager.Priority.High);	
					}
					else if(ScriptShadows.is_enabled_player("eria"))
					{
						ScriptShadows.add_player_popup("#12725", 3f, VoiceoverManager.Priority.High);
					}
					else if(ScriptShadows.is_enabled_player("archer"))
					{
						ScriptShadows.add_player_popup("#12726", 3f, VoiceoverManager.Priority.High);
					}
				}
				else if(randomIndex == 6)
				{
					if(ScriptShadows.is_enabled_player("Kalig"))
					{
						ScriptShadows.add_player_popup("#12727", 3f, VoiceoverManager.Priority.High);	
					}
					else if(ScriptShadows.is_enabled_player("eria"))
					{
						ScriptShadows.add_player_popup("#12728", 3f, VoiceoverManager.Priority.High);	
					}
					else if(ScriptShadows.is_enabled_player("archer"))
					{
						ScriptShadows.add_player_popup("#12729", 3f, VoiceoverManager.Priority.High);	
					}
				}
			}
		}
	}
}
