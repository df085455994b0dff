/// <summary>
/// Interacting starts the dialogue_dione conversation; hits and death are ignored.
/// </summary>
public class ch1_ht_dione : ActorScript
{
	public ch1_ht_dione()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_dione");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
