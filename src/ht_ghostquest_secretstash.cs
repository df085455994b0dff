/// <summary>
/// Has no behaviour: interaction, hits and death are all empty.
/// </summary>
public class ht_ghostquest_secretstash : ObjectScript
{
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
