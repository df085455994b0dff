/// <summary>
/// Counts kills in pr_rsm_surakai_counter and marks pr_rsm_surakai_done as 2 after enough kills.
/// Once both this group and the sura group are done, main0_1 becomes 19 and the bridge obstacle is
/// removed if the demons are also done; otherwise it becomes 17.
/// </summary>
public class surakai_redsmoke_prol : ActorScript
{
	
        
    public override void OnDeath()
	{
        
        int counter = Script.quest.getQuestHelperState("pr_rsm_surakai_counter");
        Script.quest.setQuestHelperState("pr_rsm_surakai_counter", counter + 1);
        // The test runs after the increment, so from 0 the ninth kill is the first to pass.
        if (Script.quest.getQuestHelperState("pr_rsm_surakai_counter") > 8)
        {
            Script.quest.setQuestHelperState("pr_rsm_surakai_done", 2);
        }   
        if (Script.quest.getQuestHelperState("pr_rsm_surakai_done") == 2 && Script.quest.getQuestHelperState("pr_rsm_sura_done") == 2)
        {
             if (Script.quest.getQuestHelperState("pr_rsm_demon_done") == 2)
            {
                Script.quest.setQuestState("main0_1", 19);
                // Removes the bridge obstacle without checking which world the player is in.
                ScriptShadows.remove_obstacle("pr_rsm_bridge_kolizia");
            }
            else
            {
                Script.quest.setQuestState("main0_1", 17);
            }
        }
    }
	public override void OnInteract()
	{
		
	}
	
	public override void OnHit(float damage)
	{
	   	
	}
	
	
}
