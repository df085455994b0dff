/*
 * When the player enters while quest helper ch3demon is 2 and ch3_dhunter01 is 1, the trigger
 * places the three demon hunter actors at one of seven sets of marker boxes, chosen by position.
 * It enables the hunters as non-hostile and disables controls and cutscene skip. It then stores
 * the position, advances ch3_dhunter01 to 2 and asks the current map script to enable its
 * demonhunter tasks. One second later the static Dialogue restores controls, makes the hunters
 * hostile and starts one of three dialogues, picked from other quest states. Because ch3_dhunter01
 * leaves state 1, later entries do nothing.
 */
using UnityEngine;

public class ch3_tay_demonhunter_start_trigger : Trigger
{
	/// <summary>
	/// Selects the camp layout, 0 through 6, and is also saved in ch3_dhunter01_pos; any other
	/// value matches no case.
	/// </summary>
	public int position;
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		// ch3_dhunter01 is set to 2 below, so once any instance of this trigger fires, this one
		// and every other instance fail this check.
		if(Script.quest.getQuestHelperState("ch3demon") == 2 && Script.quest.getQuestHelperState("ch3_dhunter01") == 1)
		{
			string triggerName = string.Empty;
			// Every case runs the same steps for the same three actors and differs only in the box
			// prefix: main goes to box01, _2 to box02, _3 to box03.
			switch(position)
			{
			case 0:
				// Each setStartPosition below uses the same box as its teleport; keep the pairs
				// matching when editing a case.
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01camp_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01camp_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01camp_box01");
			
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01camp_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01camp_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01camp_box01");
				
				// The hunters stay non-hostile during the one-second delay; Dialogue switches all
				// three back to hostile.
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				// Controls and cutscene skip stay disabled until the delayed Dialogue re-enables
				// them.
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01camp_box01";
				// Each case schedules its own Dialogue; a position outside 0-6 schedules none and
				// leaves controls alone, but the quest states below are still set.
				Script.CallWithDelay(1.0f, Dialogue);
				break;
							
			case 1:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01hc_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01hc_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01hc_box01");
	
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
			
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01hc_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01hc_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01hc_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01hc_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				break;
			
			case 2:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01hidd_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01hidd_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01hidd_box01");
				
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01hidd_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01hidd_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01hidd_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01hidd_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				
				break;
			
			case 3:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01dura_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01dura_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01dura_box01");
			
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01dura_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01dura_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01dura_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01dura_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				break;
			
			case 4:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01ceno_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01ceno_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01ceno_box01");
			
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01ceno_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01ceno_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01ceno_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01ceno_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				break;
			
			case 5:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01tay2_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01tay2_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01tay2_box01");
				
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01tay2_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01tay2_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01tay2_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay_dhunt01tay2_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				break;
			
			
			// Case 6 uses the ch3_tay2 box prefix instead of ch3_tay.
			case 6:
				Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay2_dhunt01tay_box02");
				Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay2_dhunt01tay_box03");
				Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay2_dhunt01tay_box01");
			
				Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
				Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
				
				Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay2_dhunt01tay_box02");
				Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay2_dhunt01tay_box03");
				Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay2_dhunt01tay_box01");
				
				Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
				Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
				
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
			
				triggerName = "ch3_tay2_dhunt01tay_box01";
				Script.CallWithDelay(1.0f, Dialogue);
				break;
			}
			
			// These run for every position value, including ones no case handles.
			Script.quest.setQuestHelperState("ch3_dhunter01_pos",position);
			Script.quest.setQuestHelperState("ch3_dhunter01",2);
			
			/*--enabling tasks--*/
			if (Scenes.GetCurrentSceneName() == "ch3_taymurian_wilds")
			{
				// The as cast gives null when the map script is of another type, and Unity's bool
				// test is false for null or destroyed objects, so EnableDemonhunters is skipped
				// rather than throwing.
				ch3_tw_mapstart script = Game.Instance.mapScript as ch3_tw_mapstart;
			
				if (script)
				{
					script.EnableDemonhunters();
				}
			}
			else
			{
				// Any scene other than ch3_taymurian_wilds is expected to carry a
				// ch3_tw2_mapscript; if it does not, the cast fails and nothing is enabled.
				ch3_tw2_mapscript script = Game.Instance.mapScript as ch3_tw2_mapscript;
			
				if (script)
				{
					script.EnableDemonhunters();
				}
			}
		}
	}

	/// <summary>
	/// Called one second after placement through Script.CallWithDelay; it is static and reads only
	/// quest state, so it does not depend on which position was used.
	/// </summary>
	public static void Dialogue()
	{
		// Undoes the disable calls made during placement.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		
		Script.actor.makeHostile("taymurian_demonhunter_01_2", true);
		Script.actor.makeHostile("taymurian_demonhunter_01_3", true);
		Script.actor.makeHostile("taymurian_demonhunter_01_main", true);
		
		// Order decides ties: ch3demonataka at 2 picks dialogue 01 even if ch3demonhidden is also
		// 2; ch3demonhidden at 2 alone picks 02; any other combination, e.g. both at 1, picks 03.
		if (Script.quest.getQuestHelperState("ch3demonataka") == 2)
		{
			Script.dialogue.startDialogue("dialogue_demonhunter_01", true, true);
		}
		else if (Script.quest.getQuestHelperState("ch3demonhidden") == 2)
		{
			Script.dialogue.startDialogue("dialogue_demonhunter_02", true, true);
		}
		else
		{
			Script.dialogue.startDialogue("dialogue_demonhunter_03", true, true);
		}
	}
}
