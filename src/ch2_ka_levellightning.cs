/*
 * Interaction lowers the lightning cage. It removes an obstacle, plays "down" on both the helper
 * and this object's ObjectAnimator, sets the helper state to 2 and disables further interaction.
 */
using UnityEngine;

public class ch2_ka_levellightning : ObjectScript
{
    public override void Start()
    {
        base.Start();
    }

    public override void OnInteract()
    {
        ScriptShadows.remove_obstacle("ch2_ka_new_kolizia");
        Script.playHelperAnimation("lightning_cage_01", "down");
        Script.quest.setQuestHelperState("ch2_ka_levellightning", 2);
        ScriptShadows.disable_interaction("ch2_ka_levellightning");
        GetComponent<ObjectAnimator>().PlayAnimation("down", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
