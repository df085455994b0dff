/// <summary>
/// Death hook for gate 03 enemies. Each death raises the fep_hellgate_03_count helper state by one,
/// and the fifth re-enables saving and removes both obstacles and barriers.
/// </summary>
public class ch6_fep_hellgate_03_enemy : ActorScript
{
	public ch6_fep_hellgate_03_enemy()
	{
	}


	public override void OnHit(float damage)
	{
	}

	
	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("fep_hellgate_03_count", Script.quest.getQuestHelperState("fep_hellgate_03_count") + 1);
		// This is an exact match, so any deaths after the fifth change nothing.
		if (Script.quest.getQuestHelperState("fep_hellgate_03_count") == 5)
		{
			ScriptShadows.enable_save();
			Script.actor.setNavMeshObstacleEnabled("hellgate_03_obstacle_01", false);
			Script.actor.setNavMeshObstacleEnabled("hellgate_03_obstacle_02", false);
			Script.fx.enableFX(false, "fx_hellgate_03_barrier_01");
			Script.fx.enableFX(false, "fx_hellgate_03_barrier_02");
		}
	}

	
	public override void OnInteract()
	{
	}
}
