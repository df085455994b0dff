/// <summary>
/// A body that can be searched once during quest_ghostbrother step 2. With its helper state at 1,
/// interacting turns off interaction, sets the state to 2 and drops the actor's loot.
/// </summary>
public class dd_deadbody03 : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void OnInteract()
    {
        if(Script.quest.getQuestState("quest_ghostbrother") == 2 && Script.quest.getQuestHelperState("dd_deadbody03") == 1)
        {
            ScriptShadows.disable_interaction("dd_deadbody03");
            Script.quest.setQuestHelperState("dd_deadbody03", 2);
            Script.actor.getActor("dd_deadbody03").DropLoot();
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
