/*
 * Interacting loads level ch1_thole, arriving at ht_travelpoint_merchguild_flag.
 */
using UnityEngine;

public class mg_travelpoint_thole2 : ObjectScript {
  
    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_thole", "ht_travelpoint_merchguild_flag", true); 
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }
}
