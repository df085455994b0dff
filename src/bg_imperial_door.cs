/// <summary>
/// Door interaction: with eria enabled and main1_4B between 2 and 4, it sets the quest to 5 and
/// starts the door dialogue. Other main1_4B states do nothing. Without eria it barks "locked".
/// </summary>
public class bg_imperial_door : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if (ScriptShadows.is_enabled_player("eria"))
		{
			if (Script.quest.getQuestState("main1_4B") > 1 && Script.quest.getQuestState("main1_4B") < 5)
			{
				Script.quest.setQuestState("main1_4B", 5);
				ScriptShadows.start_dialogue("dialogue_evia_door.lua", true);
			}
		}
		else
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
		}
	}
}
