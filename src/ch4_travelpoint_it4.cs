using UnityEngine;

public class ch4_travelpoint_it4 : ObjectScript
{

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() { }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) { }

    /// <summary>
    /// Travel to previous level
    /// </summary>
    public override void OnInteract()
    {
        // Unconditional travel with no quest or party checks.
        ScriptShadows.load_level("ch4_imperial_tomb_IV", "ch4_it4_travelpoint_pass_flag", true);
    }
}
