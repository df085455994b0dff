/// <summary>
/// A chest that opens once. When helper pr_rsm_chest01_open is 1, interacting opens the chest and
/// sets main0_1 to 11.
/// </summary>
public class pr_rsm_chest01 : ObjectScript {

    public pr_rsm_chest01()
    {


    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("pr_rsm_chest01_open") == 1)
        {
            // Moving the flag to 2 first makes any repeat interaction fail the check.
            // pr_rsm_wall01 enables interaction on this chest when the wall breaks.
            Script.quest.setQuestHelperState("pr_rsm_chest01_open", 2);
            ScriptShadows.disable_interaction("pr_rsm_chest01");
            
            this.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
            Script.quest.setQuestState("main0_1", 11);
        }
    }
    public override void OnHit(float damage)
    {
        
    }
    public override void OnDeath()
    {
        
    }
}
