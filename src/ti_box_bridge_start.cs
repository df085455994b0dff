/// <summary>
/// Moves heirloom_side1_103 to 7 when the player enters while it is 6 or below.
/// </summary>
public class ti_box_bridge_start : Trigger
{
    #region Methods

    #region Public Methods

    /// <summary>
    /// This override is empty, so the base Start never runs here.
    /// </summary>
    public override void Start()
    { }

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if(IsPlayerTag(col))
        {
            if(Script.quest.getQuestState("heirloom_side1_103") <= 6)
            {
                Script.quest.setQuestState("heirloom_side1_103", 7);
            }
        }
    }

    #endregion

    #endregion
}
