/*
 * Interacting loads ch1_fighter_guild_cellar at the ht_inter_travelpoint_fighguild point; hit and
 * death handlers are empty.
 */
using UnityEngine;

public class ht_travelpoint_fightguildcellar : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch1_fighter_guild_cellar", "ht_inter_travelpoint_fighguild", true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
