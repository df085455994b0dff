/*
 * Trigger zone that reacts when the player enters while quest stopinfn_side1_1022 is at state 2.
 * It moves the quest to 3 and shows a voiced popup line for each enabled character.
 */
using UnityEngine;

public class bg_spiderplaquebox : Trigger
{
    public bg_spiderplaquebox() { }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
        {
            return;
        }
        if(Script.quest.getQuestState("stopinfn_side1_1022")== 2 )
        {
            // The state leaves 2 before the popups, so later entries fall through and the lines
            // play only once.
            Script.quest.setQuestState("stopinfn_side1_1022",3);
            
            if( ScriptShadows.is_enabled_player("Kalig") )
	        {
                ScriptShadows.add_player_popup("#3780", 3.0f, VoiceoverManager.Priority.High);
	        }
	        if( ScriptShadows.is_enabled_player("eria") )
	        {
                ScriptShadows.add_player_popup("#3781", 3.0f, VoiceoverManager.Priority.High);
	        }
	        if( ScriptShadows.is_enabled_player("archer") )
	        {
		        ScriptShadows.add_player_popup("#3782", 3.0f, VoiceoverManager.Priority.High);
	        }
        }
    }
}
