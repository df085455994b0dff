/*
 * Sets up the map on load. Start runs the base setup, then OnEnter announces the map and sets
 * travel_check to 10, then OnPostEnter shows or hides the NPCs and the crucible based on quest
 * helper states. Once players are ready, Quest runs after a one-second delay to advance main4_4
 * and queue popups.
 */
using UnityEngine;

public class ch4_cmv_mapstart : MapScript {
	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}

	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
		Script.CallWithDelay(1f, Quest);	
	}

	public static void Quest() 
	{	
		// Each main4_4 update only raises the state, because it is written only when the current
		// value is lower. For example, a value of 6 stays 6 when the target is 5.
		if(Script.quest.getQuestHelperState("ch4pentanera") == 1)
		{
			if(Script.quest.getQuestHelperState("ch4_civil_mage_start") == 1)
			{
				// Moving ch4_civil_mage_start from 1 to 2 means these popups play only on the
				// first qualifying load.
				Script.quest.setQuestHelperState("ch4_civil_mage_start",2);

				ScriptShadows.add_player_popup("#12625",2f, VoiceoverManager.Priority.High);
				if(Script.quest.getQuestHelperState("nobles") == 4)
				{
					ScriptShadows.add_player_popup("#12649",3f, VoiceoverManager.Priority.High);				
					if(Script.quest.getQuestState("main4_4") < 5)
						Script.quest.setQuestState("main4_4",5);
				} else {
					if(Script.quest.getQuestState("main4_4") < 4)
						Script.quest.setQuestState("main4_4",4);					
					ScriptShadows.add_player_popup("#12626",2f, VoiceoverManager.Priority.High);
					ScriptShadows.add_player_popup("#12627",3f, VoiceoverManager.Priority.High);
				}
			}
		} else {
			if(Script.quest.getQuestState("main4_4") < 8)
						Script.quest.setQuestState("main4_4",8);	
		}
	}

	public static void OnEnter()
	{
		ScriptShadows.map_entering("#2551");
		Script.quest.setQuestHelperState("travel_check", 10 );
	}

	public static void OnPostEnter()
	{
		if(Script.quest.getQuestHelperState("ch4pentanera") == 2 && Script.quest.getQuestHelperState("ch4_dialogue_kya_council") != 2)
		{
			ScriptShadows.enable_actor("evanger_npc");
			ScriptShadows.enable_actor("valkarin_npc");
			ScriptShadows.enable_actor("evanger_devourer");
			ScriptShadows.enable_actor("valkarin_devourer");
		} else {
			ScriptShadows.disable_actor("evanger_npc");
			ScriptShadows.disable_actor("valkarin_npc");
			ScriptShadows.disable_actor("evanger_devourer");
			ScriptShadows.disable_actor("valkarin_devourer");			
		}
		if(Script.quest.getQuestHelperState("ch4_mara_appears") == 2)
		{
			ScriptShadows.enable_actor("ch4_mara");
			ScriptShadows.enable_actor("mara_devourer");		
		} else {
			ScriptShadows.disable_actor("ch4_mara");
			ScriptShadows.disable_actor("mara_devourer");		
		}
		if(Script.quest.getQuestHelperState("ch4_council_end") != 2)
			ScriptShadows.hide_object("ch4_cmv_crucible");
		// Interaction is disabled on every entry, even when the crucible stays visible.
		ScriptShadows.disable_interaction("ch4_cmv_crucible");
	}
}
