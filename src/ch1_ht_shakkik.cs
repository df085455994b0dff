/// <summary>
/// Interacting opens the freed dialogue once quest helper ch1freed is at state 2, and the starting
/// dialogue otherwise.
/// </summary>
public class ch1_ht_shakkik : ActorScript
{
	public ch1_ht_shakkik()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch1freed") == 2)
		{
			ScriptShadows.start_dialogue("dialogue_shakkik_free");
		}
		else
		{
			ScriptShadows.start_dialogue("dialogue_shakkik_start");
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
