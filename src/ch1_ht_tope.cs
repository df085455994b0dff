/// <summary>
/// Interacting starts dialogue_tope unless quest helper ch1_tope_arrested is at state 2, in which
/// case nothing happens.
/// </summary>
public class ch1_ht_tope : ActorScript
{
	public ch1_ht_tope()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch1_tope_arrested") != 2)
		{
			ScriptShadows.start_dialogue("dialogue_tope");
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
