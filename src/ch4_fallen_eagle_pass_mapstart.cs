/*
 * Sets up the Fallen Eagle Pass map. Start runs OnEnter and then OnPostEnter, which hide or pacify
 * actors and match obstacles and particles to quest state; it then hides the brigand archer.
 * OnPlayersReady reshapes the party according to Game.demo_mode. The milestone setup and the
 * sales/GDC setup each use the milestone1_fep_map helper as a run-once guard. OnPickItem advances
 * quests when certain items are picked up.
 */
using UnityEngine;

public class ch4_fallen_eagle_pass_mapstart : MapScript
{
    public FollowingProjectile soulEatProjectile;

    public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();

        Script.actor.enableActor(false, "brigand_archer_cs");
        Script.actor.makeHostile("brigand_archer_cs", false);
	}
	
	public override void MapEnd()
	{
		base.MapEnd();
	}

    public override void OnPlayersReady()
    {
        base.OnPlayersReady();
        if (Game.demo_mode == Game.GAME_MODE.DEMO_PUBLISHER)
        {
            // The loop checks every usable actor name without stopping early. carissa_meta is
            // enabled at slot 3 only if no entry matched.
            bool carissaMeta = false;
            for (int i = 0; i < Game.usableActors.Length; ++i)
            {
                if (Game.usableActors[i] == "carissa_meta")
                {
                    carissaMeta = true;
                }
            }
            if (!carissaMeta)
            {
                Game.Instance.EnablePlayerAtPosition("carissa_meta", 3);
            }
        }
        else if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
        {
            // The DEMO_GAMESCON branch makes both travel points non-interactable and removes
            // ishkai. enable_player for ironclad is called only when is_enabled_player reports it
            // is not already enabled.
            Script.obj.makeInteractable("ch4_travelpoint_it4", false);
            Script.obj.makeInteractable("ch4_travelpoint_fef", false);
            ScriptShadows.disable_player("ishkai");
            if (!ScriptShadows.is_enabled_player("ironclad"))
            {
                ScriptShadows.enable_player("ironclad", false);
            }
        }
        else if (Game.demo_mode == Game.GAME_MODE.MILESTONE1)
        {
            // Helper value 1 is consumed by setting it to 2, so the console cheats and god mode
            // below are applied only on the first load that finds 1.
            if (Script.quest.getQuestHelperState("milestone1_fep_map") == 1)
            {
                Script.quest.setQuestHelperState("milestone1_fep_map", 2);
                ScriptShadows.switch_to_player("evia_meta", true);
                // When GuiConsole.Instance is absent, no cheats, megaDamage or god mode are
                // applied, but ironclad and Zaar are still enabled below.
                if (GuiConsole.Instance)
                {
                    GuiConsole.Instance.RunScript(new string[] { "cheat", "ch4" }, true);
                    GuiConsole.Instance.RunScript(new string[] { "cheat", "kirifreech2" }, true);
                    GuiConsole.megaDamage = true;
                    // Each of the four party members gets god mode only if GetUsablePlayer returns
                    // a player for that name.
                    PlayerController player = Game.Instance.GetUsablePlayer("devourer_meta");
                    if (player)
                    {
                        GuiConsole.Instance.SwitchPlayerGodMode(player, true);
                    }
                    player = Game.Instance.GetUsablePlayer("evia_meta");
                    if (player)
                    {
                        GuiConsole.Instance.SwitchPlayerGodMode(player, true);
                    }
                    player = Game.Instance.GetUsablePlayer("carissa_meta");
                    if (player)
                    {
                        GuiConsole.Instance.SwitchPlayerGodMode(player, true);
                    }
                    player = Game.Instance.GetUsablePlayer("zaar_meta");
                    if (player)
                    {
                        GuiConsole.Instance.SwitchPlayerGodMode(player, true);
                    }
                }
                if (!ScriptShadows.is_enabled_player("ironclad"))
                {
                    ScriptShadows.enable_player("ironclad", false);
                }
                if (!ScriptShadows.is_enabled_player("Zaar"))
                {
                    ScriptShadows.enable_player("Zaar", false);
                }
            }
        }
        else if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD)
        {
            // This runs on every load in sales and GDC builds. The boss quest is finished without
            // a message, the barrier obstacle is removed, and the boss actors and the four
            // travel-point actors are disabled.
            Script.quest.setQuestFinishedNoMessage("main4_1", 4);
            ScriptShadows.enable_player("carissa", true);
            ScriptShadows.remove_obstacle("ch4_fep_carissabossfight_kolizia");
            Script.actor.enableActor(false, "carissa_enemy");
            Script.actor.enableActor(false, "devourer_carissa");
            Script.actor.enableActor(false, "ch4_fep_travelpoint_cenotaph");
            Script.actor.enableActor(false, "ch4_fep_travelpoint_cenotaph_fef");
            Script.actor.enableActor(false, "ch4_travelpoint_it4");
            Script.actor.enableActor(false, "ch4_travelpoint_fef");
            // The helper is set to 2 before anything else in this block, so later loads skip the
            // experience top-up and the item grants.
            if (Script.quest.getQuestHelperState("milestone1_fep_map") != 2)
            {
                Script.quest.setQuestHelperState("milestone1_fep_map", 2);
                if (Game.player.level < 20)
                {
                    // Experience is topped up to the level-19 threshold. For example, with a
                    // threshold of 5000 and GameStats.experience at 3200, exp becomes 1800 and
                    // AddExperience brings the total to 5000.
                    ulong exp = GameStats.GetExperienceFromLevel(19);
                    exp = exp - GameStats.experience;
                    GameStats.AddExperience(exp, true);
                }
                // GDC builds add draconite_meta and other builds add ishkai_meta. Each is enabled
                // only if not yet learned.
                if (Game.demo_mode == Game.GAME_MODE.GDC_BUILD)
                {
                    if (!ScriptShadows.is_learned_player("draconite_meta"))
                    {
                        ScriptShadows.enable_player("draconite_meta", false);
                    }
                }
                else if (!ScriptShadows.is_learned_player("ishkai_meta"))
                {
                    ScriptShadows.enable_player("ishkai_meta", false);
                }
                if (!ScriptShadows.is_learned_player("carissa_meta"))
                {
                    ScriptShadows.enable_player("carissa_meta", true);
                }
                // Each item goes to the player instance that GetUsablePlayer returns for the named
                // member. The trailing set of items matches whichever member was added above.
                ScriptShadows.add_item("rune_body_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
                ScriptShadows.add_item("rune_helm_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
                ScriptShadows.add_item("rune_melee_11_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
                ScriptShadows.add_item("soulstone_15", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
                ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
                ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
                ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
                ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
                ScriptShadows.add_item("staff_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
                ScriptShadows.add_item("heavy_armor_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                ScriptShadows.add_item("heavy_boots_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                ScriptShadows.add_item("heavy_helm_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                ScriptShadows.add_item("heavy_gloves_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                ScriptShadows.add_item("light_blade_21", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                ScriptShadows.add_item("shield_02", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
                if (Game.demo_mode == Game.GAME_MODE.GDC_BUILD)
                {
                    ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("draconite_meta"), true);
                    ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("draconite_meta"), true);
                    ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("draconite_meta"), true);
                    ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("draconite_meta"), true);
                    ScriptShadows.add_item("staff_11", string.Empty, Game.Instance.GetUsablePlayer("draconite_meta"), true);
                }
                else
                {
                    ScriptShadows.add_item("ishkai_body_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
                    ScriptShadows.add_item("ishkai_head_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
                    ScriptShadows.add_item("light_bow_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
                }
            }
        }
    }

    public override void OnSaveDataLoaded()
    {

    }

    public override void OnPickItem(string name)
    {
        base.OnPickItem(name);
        // In the GAMESCON demo, once cargo_side2_104 is past state 3, picking up silk bolts pushes
        // its quest to state 4 and the reaper item pushes its quest to state 8. The less-than
        // checks mean a quest already further along is never moved back.
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
        {
            if (Script.quest.getQuestState("cargo_side2_104") > 3)
            {
                if (name == "special_silkbolts")
                {
                    if (Script.quest.getQuestState("silk_side2_104_3") < 4)
                    {
                        Script.quest.setQuestState("silk_side2_104_3", 4);
                    }
                }
                else if (name == "special_reaper")
                {
                    if (Script.quest.getQuestState("reaper_side2_104_1") < 8)
                    {
                        Script.quest.setQuestState("reaper_side2_104_1", 8);
                    }
                }
            }
        }
        // The brigand key sets its helper in every build mode, not only the demo.
        if (name == "special_brigandkey")
        {
            Script.quest.setQuestHelperState("ch4_fep_brigand_key_get", 2);
        }
    }
	
	/// <summary>
	/// Start runs this before OnPostEnter. travel_check is set to 9 here, while ch4_fef_mapstart
	/// sets it to 10.
	/// </summary>
	public static void OnEnter()
    {
 		Script.actor.enableActor(false, "shaman_fury_spawn_map");
		Script.actor.enableActor(false, "carissa_enemy");
		Script.actor.makeHostile("carissa_enemy", false);
		Script.actor.makeHostile("devourer_carissa", false);
		Script.actor.makeHostile("greyclaw", false);
        ScriptShadows.map_entering("#2529");
		Script.quest.setQuestHelperState("travel_check", 9);
	}

	public static void OnPostEnter()
	{
		if (Script.quest.getQuestHelperState("travel_fallen") == 1)
			Script.quest.setQuestHelperState("travel_fallen", 2);

		// carissa_devourer_fep removes this same obstacle when it finishes main4_1 with 4. This
		// repeats the removal on any later load while the quest reads 4.
		if (Script.quest.getQuestState("main4_1") == 4)
		{
			ScriptShadows.remove_obstacle("ch4_fep_carissabossfight_kolizia");
		}
		Script.actor.setNavMeshObstacleEnabled("ch4_fep_shamanbossfight_obstacle", false);
        // The opened-cenotaph particle plays only in the dream world and only once cenotaph_fallen
        // is above 1. Outside the dream world it is always stopped, and the use particle is
        // stopped on every load.
        if (ScriptShadows.is_dreamworld())
        {
            if (Script.quest.getQuestHelperState("cenotaph_fallen") > 1)
                ScriptShadows.start_particle("1869 PN_cenotaph_opened");
            else
                ScriptShadows.stop_particle("1869 PN_cenotaph_opened");
        }
        else
        {
            ScriptShadows.stop_particle("1869 PN_cenotaph_opened");
        }
        ScriptShadows.stop_particle("1868 PN_cenotaph_use");
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
        {
            // In the GAMESCON demo, the beacon fire effect is spawned once main2_12 is at 8 or
            // more.
            if (Script.quest.getQuestState("main2_12") >= 8)
            {
                Script.fx.spawnFXOnActor("fx_beacon_fire_spawner", "fep_kiri_beacon", false);
            }
            if (Script.quest.getQuestState("main2_12") != 6)
            {
                Script.obj.makeInteractable("fep_kiri_beacon", false);
            }
            Script.obj.makeInteractable("fep_kiri_beacon", false);
        }
	}
}
