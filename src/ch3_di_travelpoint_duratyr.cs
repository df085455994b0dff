/// <summary>
/// Interacting loads level "ch3_duratyr", passing "ch3_dur_travelpoint_interior_flag" and true;
/// hits and death do nothing.
/// </summary>
public class ch3_di_travelpoint_duratyr : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_duratyr", "ch3_dur_travelpoint_interior_flag", true);
    }
}
