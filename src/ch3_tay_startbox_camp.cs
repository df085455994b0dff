/*
 * When the player enters while ch3demon is 2 and ch3_dhunter01 is 1, the trigger places four demon
 * hunters, including _4, at the camp boxes. It makes them non-hostile, disables controls and
 * cutscene skip, and sets ch3_dhunter01 to 2. After one second Dialogue re-enables controls, makes
 * the four hostile and starts dialogue_demonhunter_01.
 */
using UnityEngine;

public class ch3_tay_startbox_camp : Trigger
{
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
		
		if(Script.quest.getQuestHelperState("ch3demon") == 2 && Script.quest.getQuestHelperState("ch3_dhunter01") == 1)
		{
			Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01camp_box02");
			Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01camp_box03");
			Script.actor.actorTeleport("taymurian_demonhunter_01_4", "ch3_tay_dhunt01camp_box04");
			Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01camp_box01");
			
			Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
			Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
			Script.actor.enableActor(true, "taymurian_demonhunter_01_4");
			Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
			
			Script.actor.setStartPosition("taymurian_demonhunter_01_2", "ch3_tay_dhunt01camp_box02");
			Script.actor.setStartPosition("taymurian_demonhunter_01_3", "ch3_tay_dhunt01camp_box03");
			Script.actor.setStartPosition("taymurian_demonhunter_01_4", "ch3_tay_dhunt01camp_box04");
			Script.actor.setStartPosition("taymurian_demonhunter_01_main", "ch3_tay_dhunt01camp_box01");
			
			Script.actor.makeHostile("taymurian_demonhunter_01_2", false);
			Script.actor.makeHostile("taymurian_demonhunter_01_3", false);
			Script.actor.makeHostile("taymurian_demonhunter_01_4", false);
			Script.actor.makeHostile("taymurian_demonhunter_01_main", false);
			
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			
			// Set before the delayed call, so a re-entry during the wait fails the state check.
			Script.quest.setQuestHelperState("ch3_dhunter01",2);
			
			// The class and method are named by string here; keep them matching if either is
			// renamed.
			ScriptShadows.wait(1.00f, "ch3_tay_startbox_camp", "Dialogue");
			
		}
	}
	
	
	public static void Dialogue()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		
		Script.actor.makeHostile("taymurian_demonhunter_01_2", true);
		Script.actor.makeHostile("taymurian_demonhunter_01_3", true);
		Script.actor.makeHostile("taymurian_demonhunter_01_4", true);
		Script.actor.makeHostile("taymurian_demonhunter_01_main", true);
					
		ScriptShadows.start_dialogue("dialogue_demonhunter_01", true);
	}
}
