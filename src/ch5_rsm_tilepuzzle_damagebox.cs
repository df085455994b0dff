/*
 * Blocks saving on every physics step the player stays inside. On each world change it also sets
 * the front nav barrier: in the dream world the barrier exists only until the tile puzzle is
 * active or done, and in other worlds it is always removed.
 */
using UnityEngine;

public class ch5_rsm_tilepuzzle_damagebox : Trigger
{
	public override void Start()
	{
		base.Start();
	}
	
	public void OnTriggerStay(Collider col)
	{
		if(IsPlayerTag(col))
		{
			ScriptShadows.disable_save();
		}
	}

	public override void OnWorldChange(WorldType worldType)
	{
		base.OnWorldChange (worldType);

		if(worldType == WorldType.DREAMWORLD)
		{
			//if puzzle done or started, remove nav barrier
			if(Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_done") == 2 ||
				Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_active") == 2)
			{
				ScriptShadows.remove_obstacle("rsm_tilepuzzle_frontbarrier");
			}
			else
			{
				ScriptShadows.create_obstacle("rsm_tilepuzzle_frontbarrier");
			}
		}
		else
		{
			ScriptShadows.remove_obstacle("rsm_tilepuzzle_frontbarrier");
		}
	}
}
