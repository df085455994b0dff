using UnityEngine;

/// <summary>
/// A locked door. With special_prologuekey, it opens, uses up one key and sets main0_1 to 12, and
/// its collision clears half a second later. Without the key, and while helper pr_rsm_imptombbark
/// is 1, it barks "#62017" and sets the flag to 2. Thirty seconds later, Reset barks "#62019" if
/// pr_rsm_wall01_broken is still 1, and Reset02 barks "#62020" after another thirty seconds under
/// the same condition.
/// </summary>
public class pr_rsm_door02 : ObjectScript {
    
    public pr_rsm_door02()
    {
       
     
    }
    public override void OnInteract()
    {
        if(ScriptShadows.has_item("special_prologuekey"))
        {
            ScriptShadows.disable_interaction("pr_rsm_door02");
            Script.cutscene.playObjectAnimation("pr_rsm_door02", "open", true);
            ScriptShadows.wait(0.5f, "pr_rsm_door02", "Door02RemoveObstacle");
            ScriptShadows.remove_item("special_prologuekey", 1);
            Script.quest.setQuestState("main0_1", 12);
        }
        else
        {
            // pr_rsm_tombdoor shares this flag. Setting it to 2 here silences both doors until
            // something sets it back to 1.
            if(Script.quest.getQuestHelperState("pr_rsm_imptombbark") == 1)
            {
                
                Script.quest.setQuestHelperState("pr_rsm_imptombbark", 2);
                ScriptShadows.add_player_popup("#62017", 3f, VoiceoverManager.Priority.High, null, true);
                ScriptShadows.wait(30f, "pr_rsm_door02", "Reset");
            }
            
        }
		
    }
    /// <summary>
    /// A coroutine that sets the bark flag back to 1 after two seconds.
    /// </summary>
    public System.Collections.IEnumerator ResetBark()
    {
        yield return new WaitForSeconds(2f);
        Script.quest.setQuestHelperState("pr_rsm_imptombbark", 1);
    }
    public static void Reset()
    {
        // The value 1 means pr_rsm_wall01 has not yet broken and set this to 2, which ends the
        // reminders.
        if (Script.quest.getQuestHelperState("pr_rsm_wall01_broken") == 1)
        {
            ScriptShadows.add_player_popup("#62019", 3f, VoiceoverManager.Priority.High, null, true);
            ScriptShadows.wait(30f, "pr_rsm_door02", "Reset02");
        }
    }
    public static void Reset02()
    {
        if (Script.quest.getQuestHelperState("pr_rsm_wall01_broken") == 1)
        {
            ScriptShadows.add_player_popup("#62020", 3f, VoiceoverManager.Priority.High, null, true);
        }
    }
    /// <summary>
    /// prologue_mapstart.OnPostEnter also removes this obstacle on load once main0_1 is 12 or more.
    /// </summary>
    public static void Door02RemoveObstacle()
    {
        ScriptShadows.remove_obstacle("pr_rsm_door02_kolizia");
    }
    public override void OnHit(float damage)
    {
        
    }
    public override void OnDeath()
    {
        
    }
    
    
}
