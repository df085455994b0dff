/// <summary>
/// Interacting loads level "ch3_taymurian_wilds2", passing "ch3_tw_travelpoint_glade_flag" and
/// true; hits and death do nothing.
/// </summary>
public class ch3_gl_travelpoint_wilds2 : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_taymurian_wilds2", "ch3_tw_travelpoint_glade_flag", true);
    }
}
