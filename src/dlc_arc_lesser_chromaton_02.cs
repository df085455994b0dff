/*
 * Handles the death of the second lesser chromaton. It finishes sub-quest 2, gives the torso item
 * and enables the golem rack. If all four sub-quests are then at 6, it sets the main quest to
 * state 10; otherwise it bumps the shared chromaton counter. Finally it lifts the save block, nav
 * obstacle, barrier 02 and travel point lock that were set when the fight began.
 */
using UnityEngine; 

public class dlc_arc_lesser_chromaton_02 : ActorScript 
{
	public override void OnInteract()
	{
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
		// The guard stops a sub-quest that is already at 6 or beyond from being finished again.
		if(Script.quest.getQuestState("arcanum_secret_sub_2") < 6)
		{
			Script.quest.setQuestFinished("arcanum_secret_sub_2", 6);
		}
		Script.quest.setQuestHelperState("dlc_arc_torso_picked", 2);
		ScriptShadows.add_item("special_dlc_arc_chromaton_torso", "", null, false);
		Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", true);
		if(Script.quest.getQuestState("arcanum_secret_sub_1") == 6 && Script.quest.getQuestState("arcanum_secret_sub_2") == 6 && Script.quest.getQuestState("arcanum_secret_sub_3") == 6 && Script.quest.getQuestState("arcanum_secret_sub_4") == 6)
		{
			Script.quest.setQuestState("arcanum_secret_1_201", 10);
			Script.quest.setQuestActive("arcanum_secret_1_201", true);
		}
		else
		{
			// The counter grows only on kills that leave some sub-quest unfinished, so the kill
			// that completes all four takes the branch above instead. For example, a counter at 1
			// becomes 2, and 2 is passed along with 4, the number of sub-quests checked.
			Script.quest.setQuestHelperState("dlc_arc_chromaton_counter", Script.quest.getQuestHelperState("dlc_arc_chromaton_counter") + 1);
			Script.quest.setQuestCounter("arcanum_secret_1_201", 9, Script.quest.getQuestHelperState("dlc_arc_chromaton_counter"), 4);
		}
		dlc_arcanum_mapscript.InitChromatons();
		ScriptShadows.enable_save();
		Script.actor.setNavMeshObstacleEnabled("dlc_arc_lesser_chromaton_obstacle", false);
		Script.fx.enableFX(false, "fx_lesser_chromaton_barrier_02");
		Script.obj.makeInteractable("dlc_arc_travelpoint_interier_F3", true);
	}
	
	
	
}
