/*
 * When the player enters while ch3demon is 2 and ch3_dhunter01 is 1, it sets ch3_dhunter01 to 2 so
 * the trigger fires once. It then restores controls and cutscene skip and starts the demon hunter
 * dialogue through a zero-delay call.
 */
using UnityEngine;

public class ch3_tay_startbox_dura : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch3demon") == 2 && Script.quest.getQuestHelperState("ch3_dhunter01") == 1)
        {
        	ScriptShadows.disable_controls();
        	ScriptShadows.disable_cutscene_skip();
        	Script.quest.setQuestHelperState("ch3_dhunter01", 2);
        	Script.CallWithDelay(0f, Dialogue);
        }
    }
    
    public static void Dialogue()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_demonhunter_03", true);
    }
}
