/// <summary>
/// Interacting while dd_hrobka_kalig_disable is at 1 records choice 1 in dd_hrobka_choose and
/// starts the shared tombs dialogue.
/// </summary>
public class dd_hrobka_kalig : ObjectScript
{
	public dd_hrobka_kalig()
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
		if (Script.quest.getQuestHelperState("dd_hrobka_kalig_disable") == 1)
		{
			Script.quest.setQuestHelperState("dd_hrobka_choose", 1);
			ScriptShadows.start_dialogue("dialogue_krenze_alltombs");
		}
	}
}
