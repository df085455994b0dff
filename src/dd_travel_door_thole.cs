/// <summary>
/// Interacting loads ch1_burial_grounds with bg_travelpoint_queencrypt_flag as the target; hit and
/// death do nothing.
/// </summary>
public class dd_travel_door_thole : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_burial_grounds", "bg_travelpoint_queencrypt_flag", true);
    }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    #endregion

    #endregion
}
