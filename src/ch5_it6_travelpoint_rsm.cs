/*
 * Interacting loads the red smoke mountain level at the arrival flag for this tomb.
 */
using UnityEngine;

public class ch5_it6_travelpoint_rsm : ObjectScript
{
    public override void OnHit(float damage) {}
    public override void OnDeath() {}

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_it6_flag");
    }
}
