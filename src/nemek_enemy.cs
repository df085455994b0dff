/*
 * On death grants experience, finishes "main3_10A" with 4 and raises "main3_11A" to at least 2.
 * Only if "ch3_graa_dead" is already 2 does it also open travel point "ch3_hfb_travelpoint_hidden"
 * and start two timed player barks.
 */
using UnityEngine;


public class nemek_enemy : ActorScript
{
	public nemek_enemy()
	{
	}
	
	public override void OnDeath()
	{
		ScriptShadows.add_player_popup("#11534", 3f, VoiceoverManager.Priority.High, null, true);
		Script.quest.setQuestHelperState("ch3nemekdead", 2);
		Script.quest.setQuestFinished("main3_10A", 4);
		ScriptShadows.add_exp(10000UL);
	      if(Script.quest.getQuestState("main3_11A") < 2)
	      {
		    Script.quest.setQuestState("main3_11A", 2);
	      }
		if(Script.quest.getQuestHelperState("ch3_graa_dead") == 2)
		{
			ScriptShadows.wait(3.5f, "nemek_enemy", "EndBattleBark01");
			Script.obj.makeInteractable("ch3_hfb_travelpoint_hidden", true);
		}
	}
	
	public static void EndBattleBark01 ()
	{
		// This is checked when the bark fires, 3.5 seconds after death. Since OnDeath raised the
		// quest to at least 2, it is true only if the quest stands above 2 by then.
		if(Script.quest.getQuestState("main3_11A") > 2)
		{
			ScriptShadows.add_player_popup("#11535", 3f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{	
			ScriptShadows.add_player_popup("#11537", 3f, VoiceoverManager.Priority.High, null, true);
		}
		ScriptShadows.wait(3.5f, "nemek_enemy", "EndBattleBark02");
	}
	
	public static void EndBattleBark02 ()
	{
		if(Script.quest.getQuestState("main3_11A") > 2)
		{
			ScriptShadows.add_player_popup("#11536", 3f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{
			ScriptShadows.add_player_popup("#11538", 3f, VoiceoverManager.Priority.High, null, true);
		}
	}
	
	public override void OnInteract(){}
	public override void OnHit(float damage){}
}
