/// <summary>
/// A door that opens on interaction. It plays "open", blocks further interaction and sets main0_1
/// to 4. Half a second later, Door01RemoveObstacle, called by name, clears its collision.
/// </summary>
public class pr_rsm_door01 : ObjectScript {

    public pr_rsm_door01()
    {


    }
    public override void OnInteract()
    {
        m_object.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
        ScriptShadows.disable_interaction("pr_rsm_door01");
        ScriptShadows.wait(0.5f, "pr_rsm_door01", "Door01RemoveObstacle");
        // On a reload, prologue_mapstart.OnPostEnter removes the same obstacle once main0_1 is 4
        // or more.
        Script.quest.setQuestState("main0_1", 4);
    }
    public static void Door01RemoveObstacle()
    {
        ScriptShadows.remove_obstacle("pr_rsm_door01_kolizia");
    }
    public override void OnHit(float damage)
    {
        
    }
    public override void OnDeath()
    {
        
    }
    
    
}
