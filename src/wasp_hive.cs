/*
 * Links the ActorSpawner on the same object to the hive's life: on enable it is marked alive only
 * if the hive is not dead, and it is switched off when the hive dies.
 */
using UnityEngine;

public class wasp_hive : ObjectScript
{
	private ActorSpawner _spawner;

	public override void Awake()
	{
		base.Awake();
		
		_spawner = GetComponent<ActorSpawner>();
	}

	public override void OnEnable()
	{
		base.OnEnable();

		if(_spawner)
			_spawner.alive = !m_object.isDead;
	}

    public override void OnDeath()
	{
		if(_spawner)
			_spawner.alive = false;
	}

	public override void OnHit(float damage) {}
    public override void OnInteract() {}
}
