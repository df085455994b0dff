/*
 * Opens the generator room doors for a player who carries the generator key, and otherwise plays
 * the locked-door feedback. With the key, the door animation runs after 0.5 seconds. At 2 seconds
 * RemoveObstacle records the room as opened, disables the doors, clears the nav mesh obstacle and
 * only then takes the key.
 */
using UnityEngine; 

public class dlc_arc_generator_doors : ObjectScript 
{
	public override void OnInteract()
	{
		if(ScriptShadows.has_item("special_dlc_arc_generator_key"))
		{
			Script.fx.spawnFXOnActor("fx_door_unlocking_spawner", "dlc_arc_generator_doors");
			Script.CallWithDelay(0.5f, OpenDoors);
			Script.CallWithDelay(2.0f, RemoveObstacle);
			// The quest is raised to 6 only from a lower state, so opening the doors never moves
			// it backwards.
			if(Script.quest.getQuestState("arcanum_secret_1_201") < 6)
			{
				Script.quest.setQuestState("arcanum_secret_1_201", 6);
			}
		}
		else
		{
			Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
			Script.CallWithDelay(0.5f, LockedDoorBark);
			// Only state 2 advances to 3; any other state is left as it is.
			if(Script.quest.getQuestState("arcanum_secret_1_201") == 2)
			{
				Script.quest.setQuestState("arcanum_secret_1_201", 3);
			}
		}
	}
	
	/// <summary>
	/// These are static and address everything by name, so they can be handed to CallWithDelay
	/// without this instance.
	/// </summary>
	public static void OpenDoors()
	{
		Script.playHelperAnimation("generator_door_right", "open");
		Script.playHelperAnimation("generator_door_left", "open");
		Script.fx.spawnFXOnActor("fx_door_open", "dlc_arc_generator_doors");
	}
	
	public static void LockedDoorBark()
	{
		Game.player.Bark(PlayerController.BarkType.BARK_LOCKED);
	}
	
	public static void RemoveObstacle()
	{
		Script.quest.setQuestHelperState("dlc_arc_generator_room_opened", 2);
		Script.obj.makeInteractable("dlc_arc_generator_doors", false);
		Script.actor.setNavMeshObstacleEnabled("generator_room_obstacle", false);
		ScriptShadows.remove_item("special_dlc_arc_generator_key", 1);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	
	
}
