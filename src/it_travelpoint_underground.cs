/// <summary>
/// Interaction calls load_level with "ch2_underground", "u_travelpoint_imptomb_flag" and true; hits
/// and death do nothing.
/// </summary>
public class it_travelpoint_underground : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch2_underground", "u_travelpoint_imptomb_flag", true);
    }
}
