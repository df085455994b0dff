/// <summary>
/// A body that can be searched once. Interacting while its helper state is 1 turns off its
/// interaction and sets the state to 2; the other handlers are empty.
/// </summary>
public class dd_deadbody01 : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void OnInteract()
    {
        if(Script.quest.getQuestHelperState("dd_deadbody01") == 1)
        {
            ScriptShadows.disable_interaction("dd_deadbody01");
            Script.quest.setQuestHelperState("dd_deadbody01", 2);
        }
    }

    public void OnClickOnce()
    { }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    #endregion

    #endregion
}
