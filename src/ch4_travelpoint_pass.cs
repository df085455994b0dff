/*
 * On interaction, sets travel_check to 10 and then loads ch4_fallen_eagle_pass at
 * ch4_travelpoint_lowkya_flag.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_travelpoint_pass : ObjectScript
{
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {
        Script.quest.setQuestHelperState("travel_check", 10);
        ScriptShadows.load_level("ch4_fallen_eagle_pass", "ch4_travelpoint_lowkya_flag", true);
    }
}
