/// <summary>
/// Counts deaths of these demons in the helper state pr_rsm_demon_counter and marks
/// pr_rsm_demon_done as 2 once enough have died. Together with sura_redsmoke_prol and
/// surakai_redsmoke_prol, it picks the main0_1 step: 19 when all three groups are done, otherwise
/// 15 in the dream world or 16 in the real world.
/// </summary>
public class mercurial_demon_prol02 : ActorScript
{

    public override void OnDeath()
    {
        int counter = Script.quest.getQuestHelperState("pr_rsm_demon_counter");
        Script.quest.setQuestHelperState("pr_rsm_demon_counter", counter + 1);

        // The test runs after the increment, so a count of 5 or more passes. Starting from 0, that
        // is the fifth death.
        if (Script.quest.getQuestHelperState("pr_rsm_demon_counter") > 4)
        {
            Script.quest.setQuestHelperState("pr_rsm_demon_done", 2);
        }
        if (Script.quest.getQuestHelperState("pr_rsm_demon_done") == 2)
        {
            if (Script.quest.getQuestHelperState("pr_rsm_surakai_done") == 2 && Script.quest.getQuestHelperState("pr_rsm_sura_done") == 2)
            {
                Script.quest.setQuestState("main0_1", 19);
                // The bridge opens here only in the dream world. For states above 18,
                // prologue_mapstart's switch handlers reopen or close it on later world switches.
                if (ScriptShadows.is_dreamworld())
                {
                    ScriptShadows.remove_obstacle("pr_rsm_bridge_kolizia");
                    ScriptShadows.show_object("900 dream_floor_a_w");
                }
                
            }
            else
            {
                // Because pr_rsm_demon_done stays at 2, every later death in this group repeats
                // this assignment.
                if (ScriptShadows.is_dreamworld())
                {
                    Script.quest.setQuestState("main0_1", 15);
                }
                else
                {
                    Script.quest.setQuestState("main0_1", 16);
                }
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
