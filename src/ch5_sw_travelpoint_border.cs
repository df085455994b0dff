/*
 * Hides the object 788 volumetric_light_a and sets travel_check to 10, then loads
 * ch5_border_defences with the flag ch5_border_travelpoint_sura_flag.
 */
using UnityEngine;

public class ch5_sw_travelpoint_border : ObjectScript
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
        ScriptShadows.load_level("ch5_border_defences", "ch5_border_travelpoint_sura_flag", true);
    }
}
