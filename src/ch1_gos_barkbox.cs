/*
 * A trigger that reacts only to the player. It turns itself off and queues a spoken popup that
 * depends on which character is the current player. The three checks are separate ifs, so every
 * matching name adds its own popup, each lasting 3.0 seconds at high priority.
 */
using UnityEngine;

public class ch1_gos_barkbox : Trigger 
{
    public void OnTriggerEnter(Collider col)
    {
		if (!IsPlayerTag(col))
			return;

		// Disabled first, so the remark plays once, when the player enters.
		gameObject.SetActive(false);
        
        if(ScriptShadows.is_player("Kalig"))
        {
	        ScriptShadows.add_player_popup("#3603",3.0f,VoiceoverManager.Priority.High,null,true);
        }
        if(ScriptShadows.is_player("eria"))
        {
           ScriptShadows.add_player_popup("#3604",3.0f,VoiceoverManager.Priority.High,null,true);
        }
        if(ScriptShadows.is_player("archer"))
        {
	         ScriptShadows.add_player_popup("#3605",3.0f,VoiceoverManager.Priority.High,null,true);
        }
    }
}
