/// <summary>
/// Interacting starts the dialogue_marib conversation; hits and death are ignored.
/// </summary>
public class ch1_ht_marib : ActorScript
{
	public ch1_ht_marib()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_marib");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
