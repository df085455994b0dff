/*
 * Sets travel_check to 10, then loads ch5_imperial_tomb_V with the flag
 * ch5_it5_travelpoint_sw_flag; hits and death do nothing.
 */
using UnityEngine;

public class ch5_sw_travelpoint_it5 : ObjectScript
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
        ScriptShadows.load_level("ch5_imperial_tomb_V", "ch5_it5_travelpoint_sw_flag", true);
    }
}
