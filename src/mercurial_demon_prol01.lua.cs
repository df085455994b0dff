/// <summary>
/// Handles this demon's death: main0_1 advances to 7 and pr_rsm_wall01 becomes attackable. The hit
/// and interact hooks do nothing.
/// </summary>
public class mercurial_demon_prol01 : ActorScript {
    public void OnHit()
    {

    }
    public override void OnDeath()
    {
        // The "< 7" check keeps a later quest state from being moved back.
        if (Script.quest.getQuestState("main0_1") < 7)
        {
            Script.quest.setQuestState("main0_1", 7);
            Script.obj.makeAttackable("pr_rsm_wall01", true);
        }
    }

    public override void OnInteract()
    {
        
    }
    
    public override void OnHit(float damage)
    {
        
    }
    
    
}
