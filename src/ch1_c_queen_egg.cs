/*
 * When the egg dies, spawns one queen minion at the egg's position and facing, then summons it if
 * it is an AIController flagged to summon.
 */
using System;
using UnityEngine;

public class ch1_c_queen_egg : ActorScript  {
	
	public const float queen_minion_chance = 70f;
	
	public const float queen_webSpitter_chance = 10f;
	
	public const float queen_venomSpitter_chance = 10f;
	
	public const float queen_kamikaze_chance = 10f;

	public override void OnDeath()
	{
		Actor spawner = null;
		
		// The int overload returns 0 to 99, so roll <= 70 covers 71 of 100 values, about 71%
		// minion.
		float roll = UnityEngine.Random.Range(0, 100);
		
		if (roll <= 70f)
		{
			spawner = Script.actor.spawner.spawn("queen_minion_bf", "queens_minion", transform.position, transform.forward);
		}
		else
		{
			// The int overload excludes its max, so this picks 1, 2 or 3, each about a third of
			// the remaining 29 rolls.
			switch (UnityEngine.Random.Range(1, 4))
			{
				case 1:
				{
					spawner = Script.actor.spawner.spawn("queen_webSpitter_bf", "queens_minion", transform.position, transform.forward);

					break;
				}
				case 2:
				{
					spawner = Script.actor.spawner.spawn("queen_poisonSpitter_bf", "queens_minion", transform.position, transform.forward);

					break;
				}
				case 3:
				{
					spawner = Script.actor.spawner.spawn("queen_kamikaze_bf", "queens_minion", transform.position, transform.forward);

					break;
				}
			}
		}
		
		VikingSerialization.IgnoreSerializable(spawner);
		
		// The as cast gives null for a non-AIController, and the check then skips Summon.
		AIController spawner1 = spawner as AIController;
		
		if (spawner1 && spawner1.summons)
		{
			spawner1.Summon();
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnInteract()
	{
	}
}
