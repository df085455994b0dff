/*
 * Using this object loads ch1_thole at ht_travelpoint_mainentrance_flag, passing true; hits and
 * death do nothing.
 */
using UnityEngine;

public class tg_travelpoint_mainentrance : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.load_level("ch1_thole","ht_travelpoint_mainentrance_flag",true);  
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
