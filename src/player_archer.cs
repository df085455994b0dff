/// <summary>
/// On death while tutorial07 is at 1, sets it to 2 and schedules this class's Tutorial07 to run 1.5
/// seconds later.
/// </summary>
public class player_archer : ActorScript
{
	public player_archer()
	{
	}

	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("tutorial07") == 1)
		{
			Script.quest.setQuestHelperState("tutorial07", 2);
			ScriptShadows.wait(1.5f, "player_archer", "Tutorial07");
		}
	}

	public static void Tutorial07()
	{
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
