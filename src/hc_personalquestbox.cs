/*
 * When the player enters while the dialogue helper is at 1, each enabled hero sets the main1
 * helper to 4, activates its own variant of step 4, and queues its own series of high-priority
 * popups. The dialogue helper is then set to 2, so the trigger acts once.
 */
using UnityEngine;

public class hc_personalquestbox : Trigger 
{
    public void OnTriggerEnter(Collider col) 
    {
        // Entries by non-players, or at any other helper state, are ignored.
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("main4_1_dialogue") == 1) 
        {
            // The three hero blocks are independent; with several heroes enabled, every matching
            // variant is activated and all their popups are queued in this order.
            if(Script.player.isPlayerEnabled("Kalig")) 
            {
                // Every block writes the same value, so repeated blocks leave the main1 helper at
                // 4.
                Script.quest.setQuestHelperState("main1", 4);
                Script.quest.setQuestState("main1_4A", (int)QuestManager.STATE.ACTIVE);
                ScriptShadows.add_player_popup("#3390", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3391", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3392", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3393", 2, VoiceoverManager.Priority.High, null, true);
            }
            
            if(Script.player.isPlayerEnabled("eria")) 
            {
                Script.quest.setQuestHelperState("main1", 4);
                Script.quest.setQuestState("main1_4B", (int)QuestManager.STATE.ACTIVE);
                ScriptShadows.add_player_popup("#3395", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3396", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3397", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3398", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3399", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3414", 2, VoiceoverManager.Priority.High, null, true);
            }
            
            if(Script.player.isPlayerEnabled("archer")) 
            {
                Script.quest.setQuestHelperState("main1", 4);
                Script.quest.setQuestState("main1_4C", (int)QuestManager.STATE.ACTIVE);
                ScriptShadows.add_player_popup("#3415", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3416", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3417", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3418", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3419", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3423", 2, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.add_player_popup("#3424", 2, VoiceoverManager.Priority.High, null, true);
            }
            
            // Set after the hero blocks even when no hero was enabled, so the trigger still
            // closes.
            Script.quest.setQuestHelperState("main4_1_dialogue", 2);
        }
    }
}
