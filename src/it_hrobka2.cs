/// <summary>
/// Start disables interaction when "itII_hrobka" is already 2, so the sarcophagus stays closed
/// after a reload. Interaction works only while that state is 1 and "it_guardianbossdead_II" is 2.
/// It then disables interaction and sets the state to 2. The dialogue and book come only when
/// "eria" is enabled, and loot drops in either case.
/// </summary>
public class it_hrobka2 : ObjectScript
{
	public override void Start()
	{
		base.Start();
		if (Script.quest.getQuestHelperState("itII_hrobka") == 2)
		{
			ScriptShadows.disable_interaction("it_hrobka");
		}
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("itII_hrobka") == 1 && Script.quest.getQuestHelperState("it_guardianbossdead_II") == 2)
		{
			ScriptShadows.disable_interaction("it_hrobka");
			Script.quest.setQuestHelperState("itII_hrobka", 2);
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.start_dialogue("dialogue_evia_sarcophagusII", true);
				ScriptShadows.add_item("book_chronicle02");
			}
			m_object.DropLoot();
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
