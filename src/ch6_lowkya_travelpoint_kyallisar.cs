/*
 * Interacting sets the travel_check helper state to 10, then loads level ch6_kyallisar_des at flag
 * ch4_kya_travelpoint_lowkya_flag; hits and death do nothing.
 */
using UnityEngine;

public class ch6_lowkya_travelpoint_kyallisar : ObjectScript
{
    public override void OnHit (float damage) {

    }
    
    public override void OnDeath () {

    }
    
    public override void OnInteract () {
        Script.quest.setQuestHelperState("travel_check", 10);
        ScriptShadows.load_level("ch6_kyallisar_des", "ch4_kya_travelpoint_lowkya_flag", true);
    }
}
