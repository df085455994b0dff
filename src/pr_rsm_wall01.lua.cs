using UnityEngine;

/// <summary>
/// A breakable wall. On death while helper pr_rsm_wall01_broken is 1, it marks itself broken and
/// stops further interaction. It also removes its collision obstacle, enables the chest and turns
/// off its own BoxCollider if it has one.
/// </summary>
public class pr_rsm_wall01 : ObjectScript {

    public pr_rsm_wall01()
    {


    }
    public override void OnHit(float damage)
    {
        
    }
    public override void OnDeath()
    {
        if (Script.quest.getQuestHelperState("pr_rsm_wall01_broken") == 1)
        {
            ScriptShadows.disable_interaction("pr_rsm_wall01");
            // Setting this to 2 also ends pr_rsm_door02's reminder barks, which check for 1.
            Script.quest.setQuestHelperState("pr_rsm_wall01_broken", 2);
            ScriptShadows.remove_obstacle("pr_rsm_wall01_kolizia");
            // The chest still opens only if its own pr_rsm_chest01_open flag is 1.
            ScriptShadows.enable_interaction("pr_rsm_chest01");
            BoxCollider col = this.GetComponent<BoxCollider>();
            if (col)
                col.enabled = false;
        }
    }
    public override void OnInteract()
    {
    }


}
