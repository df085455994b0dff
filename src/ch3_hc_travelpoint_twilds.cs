/*
 * Interacting loads the ch3_taymurian_wilds level and places the player at the flag
 * ch3_tw_travelpoint_hcavern_flag.
 */
using UnityEngine;

public class ch3_hc_travelpoint_twilds : ObjectScript
{
    public ch3_hc_travelpoint_twilds() : base()
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_taymurian_wilds", "ch3_tw_travelpoint_hcavern_flag", true);
    }
}
