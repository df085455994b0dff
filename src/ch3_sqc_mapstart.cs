/*
 * On scene start, shows the map name and hides the sun queen and her barrier until the bossfight
 * trigger reveals them. It raises kogog_side2_105 to 17 once, with a Zaar bark if zaar_meta is
 * learned. OnPostEnter moves new_location_sunqueen from 1 to 2.
 */
using UnityEngine;

public class ch3_sqc_mapstart : MapScript
{
	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}

	public void OnEnter()
	{
        ScriptShadows.map_entering("#2550");
        Script.quest.setQuestHelperState("travel_check", 4);

        Script.actor.enableActor(false, "sun_queen");
        Script.enableHelper("queen_barrier",false);
		if(Script.quest.getQuestState("kogog_side2_105") < 17){
			Script.quest.setQuestState("kogog_side2_105", 17);
			if(ScriptShadows.is_learned_player("zaar_meta"))
				Script.showBark(Game.player, 10825, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
		}

    }

	public void OnPostEnter()
	{
        if (Script.quest.getQuestHelperState("new_location_sunqueen") == 1){ 
		    Script.quest.setQuestHelperState("new_location_sunqueen", 2);
        }
        else{
        }

    }
}
