/*
 * Interacting disables further interaction with the skeletons, sets quest ishkai_side1_109 to
 * state 3, and queues a high-priority popup for each enabled hero.
 */
using UnityEngine;

public class ch1_hos_skeletons : ObjectScript {
    
    public override void OnInteract()
    {
        ScriptShadows.disable_interaction("ch1_hos_skeletons");
        Script.quest.setQuestState("ishkai_side1_109", 3);       
        // Each hero is checked separately, so several popups can be queued at once.
        if(ScriptShadows.is_enabled_player("Kalig"))
            ScriptShadows.add_player_popup("#4254", 2, VoiceoverManager.Priority.High, null, true);
        if(ScriptShadows.is_enabled_player("eria"))
            ScriptShadows.add_player_popup("#4255", 2, VoiceoverManager.Priority.High, null, true);
        if(ScriptShadows.is_enabled_player("archer"))
            ScriptShadows.add_player_popup("#4256", 2, VoiceoverManager.Priority.High, null, true);    
    }

    public override void OnHit(float damage){}
    public override void OnDeath(){}
}
