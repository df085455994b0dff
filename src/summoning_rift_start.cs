/// <summary>
/// An actor script with empty handlers, including an OnSpawnerSpawn hook that does nothing.
/// </summary>
public class summoning_rift_start : ActorScript
{
	public summoning_rift_start()
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
	}

	public void OnSpawnerSpawn()
	{
	}
}
