/// <summary>
/// Autosaves the first time the player enters while autosave_ti_bridge is 1, then sets it to 2 so
/// later entries do nothing.
/// </summary>
public class ti_autosave_bridge : Trigger
{
    #region Methods

    #region Public Methods

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if(IsPlayerTag(col))
        {
            if(Script.quest.getQuestHelperState("autosave_ti_bridge") == 1)
            {
                ScriptShadows.autosave(false);
                Script.quest.setQuestHelperState("autosave_ti_bridge", 2);
            }
        }
    }
    #endregion

    #endregion
}
