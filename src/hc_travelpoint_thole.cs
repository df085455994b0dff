/*
 * Interacting loads level ch1_thole, arriving at ht_travelpoint_housecellar_flag.
 */
using UnityEngine;

public class hc_travelpoint_thole : ObjectScript {

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_thole", "ht_travelpoint_housecellar_flag", true); 
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }
}
