/*
 * Holds the tile puzzle's shared steps as static methods that the tiles call. Quest helper
 * rsm_tilepuzzle_damage_active is 2 while the trap is armed and 1 otherwise, and
 * rsm_tilepuzzle_damage_done becomes 2 on completion. TriggerTrap arms the damage box and enables
 * the lever. Using the lever disarms the trap again, and CompletePuzzle opens the doors and
 * removes the barriers.
 */
using UnityEngine;

public class ch5_rsm_tilepuzzle_lever : ObjectScript
{
	public override void OnInteract()
	{
		Script.cutscene.playObjectAnimation("ch5_rsm_tilepuzzle_lever", "activate");
		// The lever is locked here and unlocked again only by TriggerTrap.
		ScriptShadows.disable_interaction("ch5_rsm_tilepuzzle_lever");		
		ResetPuzzle();
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}

	public static void TriggerTrap()
	{
		Script.quest.setQuestHelperState("rsm_tilepuzzle_damage_active", 2);
		TrapController trap = Script.getHelper("ch5_rsm_tilepuzzle_damagebox").GetComponent<TrapController>();
		trap.TrapSetActive(true);
		ScriptShadows.enable_interaction("ch5_rsm_tilepuzzle_lever");
		Script.cutscene.playObjectAnimation("ch5_rsm_tilepuzzle_lever", "deactivate");
	}

	public static void ResetPuzzle()
	{
		Script.quest.setQuestHelperState("rsm_tilepuzzle_damage_active", 1);
		TrapController trap = Script.getHelper("ch5_rsm_tilepuzzle_damagebox").GetComponent<TrapController>();
		trap.TrapSetActive(false);
	}

	public static void CompletePuzzle()
	{
		Script.quest.setQuestHelperState("rsm_tilepuzzle_damage_active", 1);
		Script.quest.setQuestHelperState("rsm_tilepuzzle_damage_done", 2);
		ScriptShadows.disable_interaction("ch5_rsm_tilepuzzle_lever");

		Script.fx.spawnFX("fx_tilepuzzle_gate_spawner", "rsm_tilepuzzle_gate_helper");
		Script.playHelperAnimation("rsm_tilepuzzle_door_left", "open");
		Script.playHelperAnimation("rsm_tilepuzzle_door_right", "open");
		Script.enableHelper("worldswitchTile", false);
		Script.enableHelper("ch5_rsm_tile_puzzle_barrier", false);
		
		Game.OnSwitchWorldNav = false;
		// DisableBarrier removes the gate nav obstacle and autosaves 1.5 seconds later.
		Script.CallWithDelay(1.5f, DisableBarrier);
	}

	public static void DisableBarrier()
	{
		Script.actor.setNavMeshObstacleEnabled("rsm_tilepuzzle_gate_barrier", false);
		ScriptShadows.autosave(false);
	}
}
