/// <summary>
/// Opens the crafting screen when used; hits and death do nothing.
/// </summary>
public class crafting_anvil : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.open_craft();
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
