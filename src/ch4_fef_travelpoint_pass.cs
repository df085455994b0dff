/*
 * Interacting loads the fallen eagle pass, or its ch6 variant while currentchapter is 6. Both
 * arrive at ch4_travelpoint_fef_flag.
 */
using UnityEngine;

public class ch4_fef_travelpoint_pass : ObjectScript
{
    public override void OnDeath() { }
    public override void OnHit(float damage) { }
    public override void OnInteract() 
    {
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
            ScriptShadows.load_level("ch4_fallen_eagle_pass", "ch4_travelpoint_fef_flag", true);
        else
            ScriptShadows.load_level("ch6_fallen_eagle_pass_des", "ch4_travelpoint_fef_flag", true);
    
    }
}
