/*
 * Sets travel_check to 10, then loads ch5_red_smoke_mountain with the flag
 * ch5_rsm_travelpoint_sw_flag; hits and death do nothing.
 */
using UnityEngine;

public class ch5_sw_travelpoint_mountains : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        Script.quest.setQuestHelperState("travel_check", 10);
        ScriptShadows.load_level("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_sw_flag", true);
    }
}
