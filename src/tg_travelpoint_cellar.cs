/*
 * Using this object loads ch1_fighter_guild_cellar at ht_inter_travelpoint_mainfighguild, passing
 * true; hits and death do nothing.
 */
using UnityEngine;

public class tg_travelpoint_cellar : ObjectScript
{
    public override void OnInteract()
    {
	    ScriptShadows.load_level("ch1_fighter_guild_cellar", "ht_inter_travelpoint_mainfighguild", true);
    }

    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
