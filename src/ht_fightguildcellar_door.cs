/// <summary>
/// Unlocks the cellar door only while quest heirloom_side1_103 is exactly 2 and the player holds
/// the cellar key. Unlocking disables the door object at once and plays the opening animations
/// after half a second. After two seconds it enables the cellar travel point, advances the quest to
/// 3, takes the key and sets the door helper state.
/// </summary>
public class ht_fightguildcellar_door : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestState("heirloom_side1_103") > 1)
		{
			// States 3 to 7 pass none of the inner checks and do nothing, while states up to 1 and
			// from 8 give the locked response.
			if (Script.quest.getQuestState("heirloom_side1_103") < 8)
			{
				if (Script.quest.getQuestState("heirloom_side1_103") == 2)
				{
					if (ScriptShadows.has_item("special_cellarkey"))
					{
						Script.fx.spawnFXOnActor("fx_door_unlocking_spawner", "ht_fightguildcellar_door");
						Script.CallWithDelay(0.5f, OpenDoors);
						Script.actor.enableActor(false, "ht_fightguildcellar_door");
						Script.CallWithDelay(2f, EnableTravelpoint);
					}
					else
					{
						Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
						Script.CallWithDelay(0.5f, LockedDoorBark);
					}
				}
			}
			else
			{
				Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
				Script.CallWithDelay(0.5f, LockedDoorBark);
			}
		}
		else
		{
			Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
			Script.CallWithDelay(0.5f, LockedDoorBark);
		}
	}

	public static void OpenDoors()
	{
		Script.playHelperAnimation("fightguildcellar_door_left", "open");
		Script.playHelperAnimation("fightguildcellar_door_right", "open");
		Script.fx.spawnFXOnActor("fx_door_open", "ht_fightguildcellar_door");
	}

	public static void EnableTravelpoint()
	{
		Script.obj.makeInteractable("ht_travelpoint_fightguildcellar", true);
		Script.quest.setQuestState("heirloom_side1_103", 3);
		ScriptShadows.remove_item("special_cellarkey");
		Script.quest.setQuestHelperState("ch1_gos_dooravalaible", 2);
	}

	public static void LockedDoorBark()
	{
		Game.player.Bark(PlayerController.BarkType.BARK_LOCKED);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
