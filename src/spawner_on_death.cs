/*
 * When this actor dies, it asks its root to spawn the next enemy, unless the root has been
 * destroyed.
 */
using UnityEngine;

public class spawner_on_death : ActorScript 
{
	public spawner_on_death_root root;

	public override void OnInteract() {}
    public override void OnHit(float damage) {}
	
    public override void OnDeath() 
	{
		if(root && !root.destroyed)
			root.SpawnNextEnemy();
	}
}
