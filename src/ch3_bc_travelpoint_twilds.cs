/*
 * Moves helper travel_wilds from 1 to 2 when it is at 1, then on every use sets travel_check to 5
 * and loads ch3_taymurian_wilds at its border camp flag.
 */
using UnityEngine;


public class ch3_bc_travelpoint_twilds : ObjectScript
{
    public override void OnInteract() 
    {
        if (Script.quest.getQuestHelperState("travel_wilds") == 1)
        {
            Script.quest.setQuestHelperState("travel_wilds", 2);
        }
        Script.quest.setQuestHelperState("travel_check", 5);
        ScriptShadows.load_level("ch3_taymurian_wilds", "ch3_tw_travelpoint_bcamp_flag");
    }


    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
