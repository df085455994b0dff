/*
 * Outside chapter 6, the first entry runs the Kiri intro. It blocks Kiri's interaction, stops the
 * player and locks controls, skipping and saving. It then switches to the companion recorded in
 * ch2kirisave_character, falling back to carissa, moves the player to a mark and schedules the two
 * static cutscene steps. In chapter 6 it instead switches to jasker_meta and starts a dialogue
 * chosen by quest states.
 */
using UnityEngine;

public class ch4_fef_dialogbox : Trigger {
	
	private bool m_entered = false;

    public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag(col) && !m_entered && Script.quest.getQuestHelperState("currentchapter") != 6)
		{
			m_entered = true;
			
			AIController thisActor = (Script.actor.getActor("ch4_kiri") as AIController);
			
			thisActor.canInteract = false;
		
			Script.actor.stopPlayer();
		
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.disable_save();
			
			bool playerChanged = false;
			
			// States 2, 3 and 5 skip the switch while carissa_meta is active, while state 4 only
			// needs archer to be enabled and alive. Any other value, or a failed check, leaves
			// playerChanged false.
			switch(Script.quest.getQuestHelperState("ch2kirisave_character"))
			{
				case 2:
					if(!ScriptShadows.is_player("carissa_meta") && ScriptShadows.is_player_enabled_alive("Kalig"))
					{
						ScriptShadows.switch_to_player("Kalig", true);
						playerChanged = true;
					}
					break;
				case 3:
					if(!ScriptShadows.is_player("carissa_meta") && ScriptShadows.is_player_enabled_alive("eria"))
					{
						ScriptShadows.switch_to_player("eria", true);
						playerChanged = true;
					}
					break;
				case 4:
					if(ScriptShadows.is_player_enabled_alive("archer"))
					{
						ScriptShadows.switch_to_player("archer", true);
						playerChanged = true;
					}		
					break;
				case 5:
					if(!ScriptShadows.is_player("carissa_meta") && ScriptShadows.is_player_enabled_alive("Zaar"))
					{
						ScriptShadows.switch_to_player("Zaar", true);
						playerChanged = true;
					}		
					break;
			}
			if(!playerChanged)
			{
				ScriptShadows.switch_to_player("carissa", true);
			}		
			
			ScriptShadows.move_player_to("ch4_fef_playerdialogbox");

			ScriptShadows.wait(3f,"ch4_fef_dialogbox","Cutscene01");					
			ScriptShadows.wait(2f,"ch4_fef_dialogbox","Cutscene02");					
			
		}
		// The two chapter-6 checks are separate ifs, so both dialogues start if main6_4C is 2 and
		// main6_3C is 6 at the same time.
		if(IsPlayerTag(col) && Script.quest.getQuestHelperState("currentchapter") == 6 &&  Script.quest.getQuestState("main6_4C") == 2 )
		{
			ScriptShadows.switch_to_player("jasker_meta", true);
			ScriptShadows.start_dialogue("dialogue_escort", true);
		}
		 if(IsPlayerTag(col) && Script.quest.getQuestHelperState("currentchapter") == 6 &&  Script.quest.getQuestState("main6_3C") == 6 )
		{
			ScriptShadows.switch_to_player("jasker_meta", true);
			ScriptShadows.start_dialogue("dialogue_kiri_shadowhand_start", true);
		}
	}

    public static void Cutscene01()
    {
		ScriptShadows.look_at_player("ch4_kiri");
		ScriptShadows.player_look_at("ch4_kiri");
			
		// The controls and skipping locked in OnTriggerEnter are restored just before the intro
		// dialogue starts.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		
		ScriptShadows.start_dialogue("dialogue_fotress_kiri_intro.lua", true);	
	}

    public static void Cutscene02()
    {
		Script.actor.moveTo("ch4_kiri","ch6_fef_kiri_balcony_helper");
    }
}
