/*
 * Interacting loads the Ziggurat of the Sun at its dream travelpoint flag; hits and death do
 * nothing.
 */
using UnityEngine;

public class ch3_tr_travelpoint_ziggurat : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_dream_flag", true);
    }
}
