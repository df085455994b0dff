/// <summary>
/// Area script that applies quest, DLC and party-based world state on every load.
/// </summary>
public class bg_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		this.OnEnter();
		this.OnPostEnter();
		// Run after OnPostEnter.
		this.DLC();
	}

	public void DLC()
	{
		if (DLCManager.IsDLCAvailable("dlc_arcanum"))
		{
			if (Script.quest.getQuestState("arcanum_secret_sub_2") == 2 || Script.quest.getQuestState("arcanum_secret_sub_2") == 3)
			{
				// Helper 2 stops a respawn on every load; a dead or missing wraith is spawned
				// once.
				if (Script.quest.getQuestHelperState("dlc_arc_wraith_bg_init") != 2)
				{
					Script.quest.setQuestHelperState("dlc_arc_wraith_bg_init", 2);
					Actor actor = Script.actor.getActor("dlc_arc_wraith_2");
					if (actor == null || (actor && actor.isDead))
					{
						Script.actor.spawner.spawn("dlc_arc_wraith_spawn_point", "dlc_arc_wraith_spawner", "dlc_arc_wraith_2", 0, -1);
					}
				}
			}
		}
		else
		{
			// Without the DLC, any live wraith from an older save is removed.
			Actor actor2 = Script.actor.getActor("dlc_arc_wraith_2");
			if (actor2 && !actor2.isDead)
			{
				actor2.RemoveFromScene();
			}
		}
	}

	public void OnEnter()
	{
	}

	public void OnPostEnter()
	{
		if (Script.quest.getQuestState("main1_7") == 2)
		{
			Script.obj.makeInteractable("bg_secret_entrance_zvon", true);
		}
		if (Script.quest.getQuestState("queen_side1_1023") >= 2)
		{
			Script.enableHelper("roof_off_queen_entrance", false);
		}
		else
		{
			Script.enableHelper("roof_off_queen_entrance", true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			Script.obj.makeInteractable("bg_travelpoint_tomb", true);
			Script.enableHelper("travelpoint_marker_tomb", true);
		}
		else
		{
			Script.obj.makeInteractable("bg_travelpoint_tomb", false);
			Script.enableHelper("travelpoint_marker_tomb", false);
		}
		if (Script.quest.getQuestState("main1_7") >= 3)
		{
			Script.enableHelper("travelpoint_marker_crypts", true);
		}
		else
		{
			Script.enableHelper("travelpoint_marker_crypts", false);
		}
	}

	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
		if (name == "special03")
		{
			if (Script.quest.getQuestState("spidercull_side1_1021") > 1)
			{
				// Quest state follows the item count plus 3: holding 2 items sets state 5.
				Script.quest.setQuestState("spidercull_side1_1021", (int)(ScriptShadows.get_item_num("special03") + 3L));
			}
		}
	}
}
