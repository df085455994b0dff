/*
 * Using this travel point loads ch3_duratyr at its conclave flag, with true as the third
 * load_level argument.
 */
using UnityEngine;

public class ch3_con_travelpoint_duratyr : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.load_level("ch3_duratyr", "ch3_dur_travelpoint_conclave_flag", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
