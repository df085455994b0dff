/// <summary>
/// Interacting with this actor starts the dialogue_captain conversation; hits and death do nothing.
/// </summary>
public class ch1_ht_captain : ActorScript
{
	public ch1_ht_captain()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_captain");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
