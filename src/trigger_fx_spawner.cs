/*
 * Spawns spawnFx once, the first time the player enters, at spawnPlace or at this object's
 * position; one pooled instance is preloaded at Start.
 */
using UnityEngine;
using Lean;

public class trigger_fx_spawner : Trigger 
{
	public FX spawnFx;
	[Header("You dont have to fill this, fx will be spawned on this object's position")]
	public Transform spawnPlace;
	private bool m_entered = false;
	
	public override void Start()
	{
		base.Start();

		if(spawnFx)
			LeanPool.Preload(spawnFx, 1);
	}

	private void OnTriggerEnter(Collider col)
	{
		if(!m_entered && IsPlayerTag(col))
		{
			m_entered = true;
			if(spawnFx)
				FX.Spawn(spawnFx, spawnPlace == null ? transform.position : spawnPlace.position, Quaternion.identity);
		}
	}
}
