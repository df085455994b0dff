/*
 * On death, lowers the bossfight_realcounter helper state by one. zombie_shield lowers the same
 * counter.
 */
using UnityEngine;

public class undead09 : ObjectScript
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
