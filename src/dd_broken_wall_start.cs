/// <summary>
/// When this object is destroyed, quest main1_2 moves to state 3, its helper state is set to 2, and
/// the blocking obstacle is removed.
/// </summary>
public class dd_broken_wall_start : ObjectScript
{
	public dd_broken_wall_start()
	{
	}

	public override void Start()
	{
		base.Start();
	}

	public override void OnDeath()
	{
		Script.quest.setQuestState("main1_2", 3);
		Script.quest.setQuestHelperState("dd_broken_wall_start", 2);
		ScriptShadows.remove_obstacle("dd_broken_wall_start_kolizia");
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
