/*
 * Interacting loads level "ch2_ruins" at the given flag. Hits and death do nothing.
 */
using UnityEngine;

public class ch2_it2_travelpoint_ruins : ObjectScript
{
    public override void OnDeath() { }

    public override void OnHit(float damage) { }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch2_ruins", "ch2_r_travelpoint_imptomb_flag", true);
    }
}
