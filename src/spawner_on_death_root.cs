/*
 * Spawns enemies one after another as each one dies. Every spawned actor gets a spawner_on_death
 * pointing back here, so its death calls SpawnNextEnemy again, up to maxEnemiesToSpawn spawns in
 * total. When this object's own ObjectController dies, destroyed is set and the chain stops.
 */
using UnityEngine;

public class spawner_on_death_root : MonoBehaviour 
{
	[HideInInspector] public bool destroyed = false;
	public ActorSpawner spawner;

	public int maxEnemiesToSpawn = 5;

	private int m_spawnedEnemies = 0;

	private void Awake()
	{
	    ObjectController ctrl =  GetComponent<ObjectController>();
	    if(ctrl)
	        ctrl.onDeathDelegate += _OnDestroy;
	}
	
    public void SpawnNextEnemy()
    {
        if(m_spawnedEnemies < maxEnemiesToSpawn)
        {
            // The count goes up only when Spawn returns an actor, so a failed spawn does not use
            // up the limit.
            Actor actor = spawner.Spawn(spawner.actor, spawner.transform);
            if(actor)
            {
            	actor.Respawn();
                spawner_on_death helper = actor.GetComponent<spawner_on_death>();
                // An existing component on the prefab is reused; otherwise one is added.
                if(helper)
                    helper.root = this;
                else
                    actor.gameObject.AddComponent<spawner_on_death>().root = this;
                m_spawnedEnemies++;
            }
        }
    }

	private void Start()
	{
		destroyed = false;
	}

	private void _OnDestroy()
	{
		destroyed = true;
	}
}
