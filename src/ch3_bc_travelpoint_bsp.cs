/*
 * Using this travel point sets travel_check to 5 and loads ch2_broken_spear_pass at its border
 * flag.
 */
using UnityEngine;


public class ch3_bc_travelpoint_bsp : ObjectScript
{


    public override void OnInteract() 
    {
        Script.quest.setQuestHelperState("travel_check", 5);
        ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_border_flag");
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
