/*
 * Loads ch3_conclave at its Duratyr flag only once quest main3_8 is above 8, which the windgears
 * set to 9 after both are turned.
 */
using UnityEngine;

public class ch3_dur_travelpoint_conclave : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestState("main3_8") > 8)
        {
            ScriptShadows.load_level("ch3_conclave","ch3_con_travelpoint_duratyr_flag",true);
        }
    }
}
