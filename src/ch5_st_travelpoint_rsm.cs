/*
 * Interacting loads the ch5_red_smoke_mountain level with the flag ch5_rsm_travelpoint_st_flag;
 * hits and death do nothing.
 */
using UnityEngine;

public class ch5_st_travelpoint_rsm : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_st_flag", true);
    }
}
