/// <summary>
/// Moves quest_door01 from 1 to 2 when the player enters; any other state is left unchanged.
/// </summary>
public class dd_doorquest01 : Trigger
{
    #region Methods

    #region Public Methods

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestHelperState("quest_door01") == 1)
            {
                Script.quest.setQuestHelperState("quest_door01", 2);
            }
        }
    }

    #endregion

    #endregion
}
