/// <summary>
/// Opens only while "ch2_it3_hrobka" is 1 and the boss is dead ("ch2_it3_deadboss" 2). It then sets
/// "ch2_it3_hrobka" to 2, so it runs once, and gives the book and dialogue only when "eria" is
/// enabled.
/// </summary>
public class ch2_it3_hrobka : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch2_it3_hrobka") == 1 && Script.quest.getQuestHelperState("ch2_it3_deadboss") == 2)
		{
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_item("book_chronicle03");
				ScriptShadows.start_dialogue("dialogue_evia_sarcophagusIII", true);
			}
			
			Script.quest.setQuestHelperState("ch2_it3_hrobka", 2);
		}
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
