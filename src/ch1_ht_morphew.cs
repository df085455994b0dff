/// <summary>
/// Interacting with this actor starts the dialogue_morphew conversation; hits and death are
/// ignored.
/// </summary>
public class ch1_ht_morphew : ActorScript
{
	public ch1_ht_morphew()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_morphew");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
