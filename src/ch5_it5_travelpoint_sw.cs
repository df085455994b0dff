/*
 * Travel point that hides a light object, sets the travel_check helper to 10 and loads ch5_wastes
 * at the ch5_sw_travelpoint_it5_flag position.
 */
using UnityEngine;

public class ch5_it5_travelpoint_sw : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.hide_object("788 volumetric_light_a");
        Script.quest.setQuestHelperState("travel_check", 10);
        ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_it5_flag", true);
    }
}
