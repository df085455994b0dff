/*
 * Interacting always loads level "ch1_merchant_guild" at flag "tg_travelpoint_flag_cellar", and
 * hit and death do nothing.
 */
using UnityEngine;

public class ti_travelpoint_mainfightguild : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_merchant_guild", "tg_travelpoint_flag_cellar", true);
    }

    public override void OnHit(float damage)
    {
        // not used
    }

    public override void OnDeath()
    {
        // not used
    }
}
