/*
 * Interacting loads the chapter 3 roots dream level at island_6_point.
 */
using UnityEngine;

public class ch5_oracle_portal : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_roots_dream", "island_6_point");
    }
}
