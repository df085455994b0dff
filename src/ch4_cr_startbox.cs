/*
 * On the first entry for this trigger instance, it shows a popup and sets main4_8 to 6. Once more
 * than three revenants have died, holding the warlord seal enables the ch4_cr_travelpoint_kya
 * interaction and spawns portal FX; without the seal, a gate bark plays instead.
 */
using UnityEngine;

public class ch4_cr_startbox : Trigger {
	private bool m_entered;
	
    public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			ScriptShadows.add_player_popup("#12671", 3f, VoiceoverManager.Priority.High);
			Script.quest.setQuestState("main4_8",6);			
		}
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_revenantcrypt_counter") > 3)
		{
			if(ScriptShadows.has_item("special_warlordseal"))
			{
				if(Script.quest.getQuestHelperState("ch4gateout") == 1)
				{					
					Script.quest.setQuestHelperState("ch4gateout",2);
					ScriptShadows.enable_interaction("ch4_cr_travelpoint_kya");
					Script.fx.spawnFX("fx_portal_spawner", "ch4_portal_helper");
				}	
			} else {
				// State 2 blocks repeat barks. BarkReset, which is passed to ScriptShadows.wait
				// with the popup call's result, sets the state back to 1.
				if(Script.quest.getQuestHelperState("ch4_cr_gatebarktimer") == 1)
				{
					Script.quest.setQuestHelperState("ch4_cr_gatebarktimer",2);
					ScriptShadows.wait(ScriptShadows.add_player_popup("#12660",2f, VoiceoverManager.Priority.High), "ch4_cr_startbox", "BarkReset");
				}
			}
		}
		
	}
	
	public static void BarkReset()
	{
		Script.quest.setQuestHelperState("ch4_cr_gatebarktimer",1);		
	}
}
