/*
 * Drives a floor-tile trap puzzle through the quest helper states "dur_tilepuzzle_damage_active"
 * (1 disarmed, 2 armed) and "dur_tilepuzzle_damage_done". The tile triggers call TriggerTrap from
 * tile index 0 and CompletePuzzle from the final tile, each only while both states are 1. Pulling
 * the lever disarms the trap and locks the lever until the trap fires again.
 */
using UnityEngine;


public class ch3_dur_tilepuzzle_lever : ObjectScript
{
	public override void OnInteract()
	{
		Script.cutscene.playObjectAnimation("ch3_dur_tilepuzzle_lever", "activate", true);
		ScriptShadows.disable_interaction("ch3_dur_tilepuzzle_lever");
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
		Script.quest.setQuestHelperState("dur_tilepuzzle_damage_active", 2);
		Script.getHelper("ch3_dur_tilepuzzle_damagebox").GetComponent<TrapController>().TrapSetActive(true);
		ScriptShadows.enable_interaction("ch3_dur_tilepuzzle_lever");
		Script.cutscene.playObjectAnimation("ch3_dur_tilepuzzle_lever", "deactivate", true);
	}

	public static void ResetPuzzle()
	{
		Script.quest.setQuestHelperState("dur_tilepuzzle_damage_active", 1);
		Script.getHelper("ch3_dur_tilepuzzle_damagebox").GetComponent<TrapController>().TrapSetActive(false);
	}

	public static void CompletePuzzle()
	{
		Script.quest.setQuestHelperState("dur_tilepuzzle_damage_active", 1);
		Script.quest.setQuestHelperState("dur_tilepuzzle_damage_done", 2);
		ScriptShadows.disable_interaction("ch3_dur_tilepuzzle_lever");

		Script.playHelperAnimation("KopieAnim","down");
		Script.fx.spawnFX("fx_spears_slidein_spawner","KopieAnim",false);

		Script.enableHelper("worldswitchTile",false);
		Game.OnSwitchWorldNav = false;

		// The navmesh obstacle stays for 1.5 seconds after the spears start, then DisableBarrier
		// clears it.
		Script.CallWithDelay(1.5f,DisableBarrier);
	}

	public static void DisableBarrier()
	{
		Script.actor.setNavMeshObstacleEnabled("ch3_dur_tile_puzzle_obstacle",false);
	}

}
