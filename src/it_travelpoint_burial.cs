/*
 * Interacting loads level ch1_burial_grounds, arriving at bg_travelpoint_tomb_flag.
 */
using UnityEngine;

public class it_travelpoint_burial : ObjectScript {

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_burial_grounds", "bg_travelpoint_tomb_flag", true); 
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }
}
