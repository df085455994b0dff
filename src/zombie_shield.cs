/*
 * Each death takes one off bossfight_realcounter, the same counter undead09 lowers, so both kinds
 * count toward it.
 */
using UnityEngine;

public class zombie_shield : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
    }

    public override void OnDeath()
    {
        int temp = ScriptShadows.random(1, 10);
        int cnt = Script.quest.getQuestHelperState("bossfight_realcounter");
        Script.quest.setQuestHelperState("bossfight_realcounter", cnt - 1);
    }

    public override void OnHit(float damage)
    { }

    public override void OnInteract()
    { }

    #endregion

    #endregion
}
