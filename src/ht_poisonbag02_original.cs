/// <summary>
/// Starts the poison sack dialogue on use, only when the player carries the poison phial and quest
/// demon_side_101 is at state 3.
/// </summary>
public class ht_poisonbag02_original : ObjectScript
{
	public override void OnInteract()
	{
		if (ScriptShadows.has_item("special_poisonphial") && Script.quest.getQuestState("demon_side_101") == 3)
		{
			ScriptShadows.start_dialogue("dialogue_poisonsack");
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
