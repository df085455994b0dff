/*
 * Using this travel point loads ch3_ziggurat_of_the_sun at its conclave flag, with true as the
 * third argument.
 */
using UnityEngine;

public class ch3_con_travelpoint_ziggurat : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_conclave_flag", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
