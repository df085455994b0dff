/// <summary>
/// When the wall dies, it stores helper state 2 and removes its obstacle; the underground map
/// script reapplies both on load.
/// </summary>
public class ch2_un_broken_wall : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch2_un_broken_wall", 2);
		ScriptShadows.remove_obstacle("ch2_un_broken_wall_kolizia");
	}

	public override void OnInteract()
	{
	}
}
