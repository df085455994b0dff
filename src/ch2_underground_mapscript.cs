/*
 * Sets up the underground map from quest helper states each time the scene starts; Start runs
 * OnEnter, then OnPostEnter. OnEnter toggles the secret door and travel point, hides Kiri once
 * freed and gates the tomb travel point on evia_meta. OnPostEnter sets the barriers and broken
 * wall, may schedule TeleportHet, and picks a location bark. sebekan_boss.Possess reads
 * soulEatProjectile through Game.Instance.mapScript.
 */
using UnityEngine;

public class ch2_underground_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}

	public static void OnEnter()
	{
		ScriptShadows.map_entering("#2520");
		Script.quest.setQuestHelperState("travel_check", 4);
		if (Script.quest.getQuestHelperState("ch2sebekansecret") == 2)
		{
			ScriptShadows.enable_interaction("ch2_un_travelpoint_secret");
			Script.enableHelper("door_secret_opened", true);
			Script.enableHelper("door_secret_closed", false);
		}
		else
		{
			ScriptShadows.disable_interaction("ch2_un_travelpoint_secret");
			Script.enableHelper("door_secret_opened", false);
			Script.enableHelper("door_secret_closed", true);
		}
		if (Script.quest.getQuestHelperState("ch2_imptombopen") == 2)
		{
			Script.quest.setQuestHelperState("ch2_imptombentrance", 2);
		}
		if (Script.quest.getQuestHelperState("ch2kirifreed") == 2)
		{
			ScriptShadows.disable_actor("ch2_un_kiri");
		}
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			Script.obj.makeInteractable("u_travelpoint_imptomb", true);
			// The early return leaves the tomb marker alone; it is hidden only when evia_meta
			// isn't learned.
			return;
		}
		Script.obj.makeInteractable("u_travelpoint_imptomb", false);
		Script.enableHelper("travelpoint_marker_imptomb", false);
	}

	public static void OnPostEnter()
	{
		if (Script.quest.getQuestHelperState("ch2_imptombopen") == 1)
		{
			ScriptShadows.show_object("471 barrier");
			ScriptShadows.show_object("472 barrier");
			ScriptShadows.show_object("473 barrier");
		}
		else
		{
			ScriptShadows.hide_object("471 barrier");
			ScriptShadows.hide_object("472 barrier");
			ScriptShadows.hide_object("473 barrier");
		}
		if (Script.quest.getQuestHelperState("ch2_un_broken_wall") == 2)
		{
			ScriptShadows.remove_obstacle("ch2_un_broken_wall_kolizia");
			ScriptShadows.disable_interaction("ch2_un_broken_wall");
			ScriptShadows.hide_object("188 rock_tay_c");
		}
		else
		{
			// ch2_un_broken_wall.OnDeath sets state 2; until then, the wall's obstacle is
			// recreated on every load.
			ScriptShadows.create_obstacle("ch2_un_broken_wall_kolizia");
		}
		if (Script.quest.getQuestHelperState("ch2_kiri_teleporthet") == 2)
		{
			// Exactly 2 schedules the scene change half a second later; the check below also
			// covers 2, so Kiri is hidden meanwhile.
			ScriptShadows.wait(0.5f, "ch2_underground_mapscript", "TeleportHet");
		}
		if (Script.quest.getQuestHelperState("ch2_kiri_teleporthet") > 1)
		{
			ScriptShadows.disable_actor("ch2_un_kiri");
		}
		// State 1 marks a first visit: it becomes 2 and the new-location bark plays once; any
		// other value gets the return bark.
		if (Script.quest.getQuestHelperState("new_location_underground") == 1)
		{
			Script.quest.setQuestHelperState("new_location_underground", 2);
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
			return;
		}
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
	}

	public static void TeleportHet()
	{
		if (Script.quest.getQuestHelperState("ch2_kiri_teleporthet_carissa") == 2)
		{
			Game.Instance.ChangeScene("ch4_house_of_eagle", "ch4_he_bspteleport_flag", true, true, string.Empty, true, false);
			return;
		}
		Game.Instance.ChangeScene("ch2_broken_spear_pass", "ch2_bsp_playerkirihelper", true, true, string.Empty, true, false);
	}

	public FollowingProjectile soulEatProjectile;
}
