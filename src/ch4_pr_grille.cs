/*
 * After ch4_pr_chest makes it attackable, a hit turns off further interaction and attacks, and
 * opens the sewers travel point. It also records ch4_grille_open as 2 and plays the down
 * animation.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_pr_grille : ObjectScript
{
    public override void Start()
    {
        base.Start();
        m_object.minimumLifePercent = 0.5f;
    }

    override public void OnHit(float damage)
    {
        ScriptShadows.disable_interaction("ch4_pr_grille");
        Script.obj.makeAttackable("ch4_pr_grille", false);
        Script.actor.enableActor(true, "ch4_pr_travelpoint_sewers");
        Script.obj.makeInteractable("ch4_pr_travelpoint_sewers", true);
        Script.quest.setQuestHelperState("ch4_grille_open", 2);
        GetComponent<ObjectAnimator>().PlayAnimation("down", true);
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {       
    }
}
