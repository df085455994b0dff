/// <summary>
/// Interacting loads the ch4_kyallisar level with the ch4_kya_travelpoint_houseeagle_flag flag;
/// hits and death do nothing.
/// </summary>
public class ch4_he_travelpoint_kyallisar : ObjectScript
{
    #region ObjectScript implementation
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level ("ch4_kyallisar", "ch4_kya_travelpoint_houseeagle_flag", true);
    }
    #endregion
}
