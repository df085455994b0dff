/*
 * Interacting loads the ice caverns level at the arrival flag for this tomb.
 */
using UnityEngine;

public class ch5_it7_travelpoint_ic : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch5_ice_caverns", "ch5_ic_travelpoint_it7_flag");
    }
}
