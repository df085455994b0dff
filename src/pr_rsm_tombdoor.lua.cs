using UnityEngine;

/// <summary>
/// Barks when the player interacts with the tomb door. While helper pr_rsm_imptombbark is 1, it
/// shows one of three random popups and sets the flag to 2. Reset sets the flag back to 1 four
/// seconds later, so the door barks at most once per four seconds.
/// </summary>
public class pr_rsm_tombdoor : ObjectScript {

    public pr_rsm_tombdoor()
    {


    }
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("pr_rsm_imptombbark") == 1)
        {
            // The values 1, 2 and 3 each pick one line. Any other value shows nothing but still
            // sets the flag.
            int i = ScriptShadows.random(1, 3);
            if (i == 1)
            {
                ScriptShadows.add_player_popup("#17603", 3f, VoiceoverManager.Priority.High, null, true);
            }
            if (i == 2)
            {
                ScriptShadows.add_player_popup("#17604", 3f, VoiceoverManager.Priority.High, null, true);
            }
            if (i == 3)
            {
                ScriptShadows.add_player_popup("#17605", 3f, VoiceoverManager.Priority.High, null, true);
            }
            Script.quest.setQuestHelperState("pr_rsm_imptombbark", 2);
            ScriptShadows.wait(4f, "pr_rsm_tombdoor", "Reset");
        }
    }
    public static void Reset()
    {
        // Because the flag is shared, this also re-arms pr_rsm_door02's no-key bark.
        Script.quest.setQuestHelperState("pr_rsm_imptombbark", 1);
    }
    public override void OnHit(float damage)
    {
        
    }
    public override void OnDeath()
    {
        
    }
    
    
}
