/// <summary>
/// Interacting loads ch5_wastes and places the player at the named flag; hits and death are
/// ignored.
/// </summary>
public class ch5_rsc_travelpoint_sw : ObjectScript
{
    public override void OnHit(float damage)
    {
        // Empty
    }

    public override void OnDeath()
    {
        // Empty
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_rsc_flag", true);
    }
}
