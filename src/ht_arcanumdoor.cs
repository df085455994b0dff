/// <summary>
/// Handles a locked door tied to quest main1_3. At state 2 or below without key05, it plays the
/// locked effect, shows a popup for each enabled character and moves the quest to 3, 4 or 5. At
/// state 6, or with the key, it unlocks. The doors open after half a second, and after two seconds
/// the hideout travel point is enabled, the door is disabled, the key is taken and the quest is set
/// to 7. Any other state only gives a locked bark.
/// </summary>
public class ht_arcanumdoor : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestState("main1_3") <= 2 && !ScriptShadows.has_item("key05"))
		{
			Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#3425");
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#3426");
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_player_popup("#3427");
			}
			// Checked in order, so kalig_meta decides the state when more than one character is
			// learned.
			if (ScriptShadows.is_learned_player("kalig_meta"))
			{
				Script.quest.setQuestState("main1_3", 3);
			}
			else if (ScriptShadows.is_learned_player("evia_meta"))
			{
				Script.quest.setQuestState("main1_3", 4);
			}
			else
			{
				Script.quest.setQuestState("main1_3", 5);
			}
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				Script.quest.setQuestHelperState("marker_gosgate", 2);
			}
		}
		else if (Script.quest.getQuestState("main1_3") == 6 || ScriptShadows.has_item("key05"))
		{
			Script.fx.spawnFXOnActor("fx_door_unlocking_spawner", "ht_arcanumdoor");
			Script.obj.makeInteractable(m_object, false);
			Script.CallWithDelay(0.5f, OpenDoors);
			Script.CallWithDelay(2f, EnableTravelpoint);
		}
		else
		{
			Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
			Script.CallWithDelay(0.5f, LockedDoorBark);
		}
	}

	public static void OpenDoors()
	{
		Script.playHelperAnimation("ht_arcanumdoor_right", "open");
		Script.playHelperAnimation("ht_arcanumdoor_left", "open");
		Script.fx.spawnFXOnActor("fx_door_open", "ht_arcanumdoor");
	}

	public static void LockedDoorBark()
	{
		Game.player.Bark(PlayerController.BarkType.BARK_LOCKED);
	}

	public static void EnableTravelpoint()
	{
		Script.obj.makeInteractable("ht_travelpoint_hideout", true);
		Script.actor.enableActor(false, "ht_arcanumdoor");
		if (ScriptShadows.has_item("key05"))
		{
			ScriptShadows.remove_item("key05");
		}
		Script.quest.setQuestState("main1_3", 7);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
