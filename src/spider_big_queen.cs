/// <summary>
/// Each death lowers the spidercounter helper state by one, reading and writing the state in two
/// separate calls.
/// </summary>
public class spider_big_queen : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void OnDeath()
    {
        int cnt = Script.quest.getQuestHelperState("spidercounter");
        Script.quest.setQuestHelperState("spidercounter", cnt - 1);
    }

    public override void OnHit(float damage)
    { }

    public override void OnInteract()
    { }

    #endregion

    #endregion
}
