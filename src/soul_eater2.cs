/// <summary>
/// An actor script whose death, hit and interact handlers all do nothing.
/// </summary>
public class soul_eater2 : ActorScript
{
	public soul_eater2()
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
}
