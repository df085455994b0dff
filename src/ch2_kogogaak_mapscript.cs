/*
 * Keeps the map's scripted state in step with quest progress. On start it runs the entry hooks,
 * which rebuild the sigil pillars, sun stones, door obstacles and lever timers from saved quest
 * helper values, and then runs the necropolis DLC check. Quest values are the only state shared
 * with the other scripts. Each elemental actor script sets its elemental flag to 3 and schedules
 * CheckAllSacrificeOpenDoor, which sets the elemental counter to 2 and plays the DoorOpen
 * coroutine. OnPostEnter reads those same values to restore the door and the pillars on later
 * entries. OnPlayersReady grants a one-time kit in demo builds, and OnPickItem advances the DLC
 * quest when its seal is picked up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ch2_kogogaak_mapscript : MapScript
{
	static float light_fadein_duration = 0.5f;
	static float light_fadeout_duration = 0.5f;

	/// <summary>
	/// Runs base.Start, then the two entry hooks, then the DLC check. OnEnter and OnPostEnter are
	/// static and hold no state of their own, so the map is rebuilt only from quest values.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		OnEnter();
		OnPostEnter();

		DLC();
	}

	/// <summary>
	/// With the DLC present, the lich boss is spawned only while the quest is at 6 and the init
	/// flag is not yet 2. Because the flag is set to 2 before spawning, later entries skip this
	/// block. Without the DLC, a living lich is removed from the scene instead.
	/// </summary>
	public void DLC()
	{
		if( DLCManager.IsDLCAvailable("dlc_necropolis") )
		{
			if( Script.quest.getQuestState("necrophage_curse_4_201") == 6 &&
				Script.quest.getQuestHelperState("dlc_necro_kog_init") != 2)
			{
				// Set before the spawn so that re-entering the map with the quest still at 6 does
				// not spawn the lich a second time.
				Script.quest.setQuestHelperState("dlc_necro_kog_init", 2);

				Actor lich_boss = Script.actor.getActor("dlc_necro_guard_lich_boss");
				// A missing actor and a dead one both lead to a fresh spawn; a living lich is left
				// as it is.
				if( lich_boss == null || (lich_boss && lich_boss.isDead) )
					Script.actor.spawner.spawn("dlc_necro_lich_spawn_point", "dlc_necro_lich_boss_spawner", "dlc_necro_guard_lich_boss", 8, -1);
			}
		}
		else
		{
			Actor lich_boss = Script.actor.getActor("dlc_necro_guard_lich_boss");
			if( lich_boss && !lich_boss.isDead )
				lich_boss.RemoveFromScene();
		}
	}
	
	public override void MapEnd()
	{
		base.MapEnd();
	}
	
	public override void OnSaveDataLoaded()
	{

	}
	
	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
		
		// The kit below applies only in the two demo build modes, while base.OnPlayersReady runs
		// in every mode.
		if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD) 
		{
			Script.actor.enableActor(false, "ch2_ka_travelpoint_bsp");
			// Guard flag: setting it to 2 before the grants means the experience and the items are
			// handed out only on the first pass, not on every later entry.
			if (Script.quest.getQuestHelperState("sales_kogogaak") != 2)
			{
				Script.quest.setQuestHelperState("sales_kogogaak", 2);
				
				// Tops experience up to the level 8 amount; players already at level 9 or above,
				// or already past that amount, are left alone, so the subtraction here cannot go negative.
				if (Game.player.level < 9 && GameStats.experience < GameStats.GetExperienceFromLevel(8))
				{
					// For example, if the level 8 amount were 5000 and the player had 3200,
					// earned_exp becomes 1800, the gap up to that amount.
					ulong earned_exp = GameStats.GetExperienceFromLevel(8);
					earned_exp -= GameStats.experience;
					GameStats.AddExperience(earned_exp, true);
				}
				
				// Each companion is enabled only if it is not already learned, so the call is
				// skipped for one the player already has.
				if (!ScriptShadows.is_learned_player("ishkai_meta"))
				{
					ScriptShadows.enable_player("ishkai_meta", false);
				}
				
				if (!ScriptShadows.is_learned_player("ironclad_meta"))
				{
					ScriptShadows.enable_player("ironclad_meta", false);
				}
				
				// The gear goes straight to each character through the usable player looked up by
				// its id; four characters each receive their own set.
				ScriptShadows.add_item("rune_body_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_helm_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_melee_06_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				
				ScriptShadows.add_item("heavy_armor_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_boots_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_helm_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_gloves_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("staff_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				
				ScriptShadows.add_item("ishkai_body_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("ishkai_head_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("light_bow_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				
				ScriptShadows.add_item("ironclad_body_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
				ScriptShadows.add_item("fists_03", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			}
		}
	}

	/// <summary>
	/// Only the seal item, and only with the DLC present, moves the DLC quest to 7 and marks the
	/// seal flag. The current quest step is not checked, so picking up the seal sets 7 whatever
	/// step the quest was on.
	/// </summary>
	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);

		if(	DLCManager.IsDLCAvailable("dlc_necropolis") &&
			name == "special_dlc_necro_seal_02" )
		{
			Script.quest.setQuestState("necrophage_curse_4_201", 7);
			Script.quest.setQuestHelperState("dlc_necro_seal_2_done", 2);
		}
	}
	
	/// <summary>
	/// Calls map_entering with its fixed argument and sets travel_check to 4; being static, it
	/// needs no map instance.
	/// </summary>
	public static void OnEnter()
	{
		ScriptShadows.map_entering("#2521");
		Script.quest.setQuestHelperState("travel_check", 4);
	}
	
	/// <summary>
	/// Rebuilds the map's visible, interactive and walkable state only from quest helper values,
	/// and most branches set both the on and the off case instead of relying on a default. The
	/// order is sigils, elemental pillar FX, door obstacles, sun stones, lever timers and finally
	/// the location bark.
	/// </summary>
	public static void OnPostEnter()
	{
		// SIGIL COLD
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilcold") == 1)
		{
			// For each sigil, value 1 shows one rune helper and value 3 shows another. Any other
			// value hides both, so at most one of the pair is ever shown.
			Script.enableHelper("5324 kog_rune_lightning", true);
		}
		else
		{
			Script.enableHelper("5324 kog_rune_lightning", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilcold") == 3)
		{
			Script.enableHelper("6466 kog_rune_lightning", true); 
			// At value 3 the second pillar is made non-interactive; for any other value its
			// interaction is left untouched.
			ScriptShadows.disable_interaction("ch2_ka_stojan2_cold_small");
		}
		else
		{
			Script.enableHelper("6466 kog_rune_lightning", false);
		}
		
		// The small pillar opens only while the sigil is at 3 and its elemental has not yet
		// reached 3. After the sacrifice it stays closed, matching the disabled interaction set by
		// the elemental's OnDeath.
		if (Script.quest.getQuestHelperState("ch2_ka_sigilcold") == 3 && Script.quest.getQuestHelperState("ch2_ka_waterelemental") != 3)
		{
			// OPEN
			Script.cutscene.playObjectAnimation("ch2_ka_stojan_cold_small", "upInit", true);
			ScriptShadows.enable_interaction("ch2_ka_stojan_cold_small");
			ScriptShadows.start_particle("6560 PN_evanger_spawn_01");
		}
		else
		{
			ScriptShadows.disable_interaction("ch2_ka_stojan_cold_small");
			ScriptShadows.stop_particle("6560 PN_evanger_spawn_01");
		}
		
		// SIGIL POISON
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilpoison") == 1)
		{
			Script.enableHelper("5326 kog_rune_poison", true);
		}
		else
		{
			Script.enableHelper("5326 kog_rune_poison", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilpoison") == 3)
		{
			Script.enableHelper("5325 kog_rune_poison", true); 
			ScriptShadows.disable_interaction("ch2_ka_stojan2_poison_small");
		}
		else
		{
			Script.enableHelper("5325 kog_rune_poison", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilpoison") == 3 && Script.quest.getQuestHelperState("ch2_ka_poisonelemental") != 3)
		{
			// OPEN
			Script.cutscene.playObjectAnimation("ch2_ka_stojan_poison_small", "upInit", true);
			ScriptShadows.enable_interaction("ch2_ka_stojan_poison_small");
			ScriptShadows.start_particle("6563 PN_evanger_spawn_01");
		}
		else
		{
			ScriptShadows.disable_interaction("ch2_ka_stojan_poison_small");
			ScriptShadows.stop_particle("6563 PN_evanger_spawn_01");
		}
		
		// SIGIL LIGHT
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilair") == 1)
		{
			Script.enableHelper("6465 kog_rune_cold", true);
		}
		else
		{
			Script.enableHelper("6465 kog_rune_cold", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilair") == 3)
		{
			Script.enableHelper("5322 kog_rune_cold", true); 
			ScriptShadows.disable_interaction("ch2_ka_stojan2_light_small");
		}
		else
		{
			Script.enableHelper("5322 kog_rune_cold", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilair") == 3 && Script.quest.getQuestHelperState("ch2_ka_airelemental") != 3)
		{
			// OPEN
			Script.cutscene.playObjectAnimation("ch2_ka_stojan_light_small", "upInit", true);
			ScriptShadows.enable_interaction("ch2_ka_stojan_light_small");
			ScriptShadows.start_particle("6562 PN_evanger_spawn_01");
		}
		else
		{
			ScriptShadows.disable_interaction("ch2_ka_stojan_light_small");
			ScriptShadows.stop_particle("6562 PN_evanger_spawn_01");
		}
		
		// SIGIL FIRE
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilfire") == 1)
		{
			// Unlike the other three sigils, fire's value 1 toggles the big fire pillar helper
			// rather than a rune.
			Script.enableHelper("ch2_ka_stojan_fire_big", true);
		}
		else
		{
			Script.enableHelper("ch2_ka_stojan_fire_big", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilfire") == 3)
		{
			Script.enableHelper("5321 kog_rune_fire", true); 
			ScriptShadows.disable_interaction("ch2_ka_stojan2_fire_small");
		}
		else
		{
			Script.enableHelper("5321 kog_rune_fire", false);
		}
		
		if (Script.quest.getQuestHelperState("ch2_ka_sigilfire") == 3 && Script.quest.getQuestHelperState("ch2_ka_fireelemental") != 3)
		{
			// OPEN
			Script.cutscene.playObjectAnimation("ch2_ka_stojan_fire_small", "upInit", true);
			ScriptShadows.enable_interaction("ch2_ka_stojan_fire_small");
			ScriptShadows.start_particle("6561 PN_evanger_spawn_01");
		}
		else
		{
			ScriptShadows.disable_interaction("ch2_ka_stojan_fire_small");
			ScriptShadows.stop_particle("6561 PN_evanger_spawn_01");
		}
		
		// FX
		if (Script.quest.getQuestHelperState("ch2_ka_airelemental") == 3)
		{
			// Each elemental already at 3 gets its pillar FX spawned again on entry; the
			// elemental's OnDeath spawns the same effect at the moment of the kill.
			Script.fx.spawnFX("fx_pillar_element_air_spawner", "fx_pillar_element_air_helper", false);
		}
		if (Script.quest.getQuestHelperState("ch2_ka_fireelemental") == 3)
		{
			Script.fx.spawnFX("fx_pillar_element_fire_spawner", "fx_pillar_element_fire_helper", false);
		}
		if (Script.quest.getQuestHelperState("ch2_ka_poisonelemental") == 3)
		{
			Script.fx.spawnFX("fx_pillar_element_poison_spawner", "fx_pillar_element_poison_helper", false);
		}
		if (Script.quest.getQuestHelperState("ch2_ka_waterelemental") == 3)
		{
			Script.fx.spawnFX("fx_pillar_element_water_spawner", "fx_pillar_element_water_helper", false);
		}
		
		// Counter value 2 is set by CheckAllSacrificeOpenDoor when the door opens, so a door
		// opened earlier stays passable; any other value puts the obstacle back.
		if (Script.quest.getQuestHelperState("ch2_ka_elementalcounter") == 2)
		{
			ScriptShadows.remove_obstacle("ch2_ka_sacrificedoor_kolizia01");
		}
		else
		{
			ScriptShadows.create_obstacle("ch2_ka_sacrificedoor_kolizia01");
		}

		// Reversed polarity compared with the door above: here value 1 creates the obstacle and
		// every other value removes it.
		if (Script.quest.getQuestHelperState("ch2_ka_levellightning") == 1)
		{
			ScriptShadows.create_obstacle("ch2_ka_new_kolizia");
		}
		else
		{
			ScriptShadows.remove_obstacle("ch2_ka_new_kolizia");
		}

		// SUN STONE TOP
		if (Script.quest.getQuestHelperState("ch2_stonesun_complete") == 2)
		{
			ScriptShadows.disable_interaction("ch2_ka_sunstone");
		}
		else
		{
			ScriptShadows.enable_interaction("ch2_ka_sunstone");
		}
		
		// SUN STONE A
		if (Script.quest.getQuestHelperState("ch2_stonesun_A_complete") == 2)
		{
			// A completed sun stone both locks its own interaction and clears its door obstacle;
			// an incomplete one stays usable and keeps its door blocked.
			ScriptShadows.disable_interaction("ch2_ka_sunstone_01");
			ScriptShadows.remove_obstacle("ch2_ka_doorsA_kolizia01");
		}
		else
		{
			ScriptShadows.enable_interaction("ch2_ka_sunstone_01");
			ScriptShadows.create_obstacle("ch2_ka_doorsA_kolizia01");
		}
		
		// SUN STONE B
		if (Script.quest.getQuestHelperState("ch2_stonesun_B_complete") == 2)
		{
			ScriptShadows.disable_interaction("ch2_ka_sunstone_02");
			ScriptShadows.remove_obstacle("ch2_ka_doorsB_kolizia01");
		}
		else
		{
			ScriptShadows.enable_interaction("ch2_ka_sunstone_02");
			ScriptShadows.create_obstacle("ch2_ka_doorsB_kolizia01");
		}
		
		// SUN STONE C
		if (Script.quest.getQuestHelperState("ch2_stonesun_C_complete") == 2)
		{
			ScriptShadows.disable_interaction("ch2_ka_sunstone_03");
			ScriptShadows.remove_obstacle("ch2_ka_doorsC_kolizia01");
		}
		else
		{
			ScriptShadows.enable_interaction("ch2_ka_sunstone_03");
			ScriptShadows.create_obstacle("ch2_ka_doorsC_kolizia01");
		}
		
		// All four helpers are hidden first so the switch only has to turn on the first N; a count
		// of 0 matches no case and leaves all of them hidden. For example, any three fragments at
		// 2 light a, b and c and leave d off, whichever three they are.
		Script.enableHelper("6450 kog_sun_stone_a", false);
		Script.enableHelper("6451 kog_sun_stone_b", false);
		Script.enableHelper("6452 kog_sun_stone_c", false);
		Script.enableHelper("6453 kog_sun_stone_d", false);
		
		switch (getFragmentsInsertedStones())
		{
		   	case 1:
				Script.enableHelper("6450 kog_sun_stone_a", true);
				break;
			case 2:
				Script.enableHelper("6450 kog_sun_stone_a", true);
				Script.enableHelper("6451 kog_sun_stone_b", true);
				break;				
			case 3:
				Script.enableHelper("6450 kog_sun_stone_a", true);
				Script.enableHelper("6451 kog_sun_stone_b", true);
				Script.enableHelper("6452 kog_sun_stone_c", true);
			    break;
			case 4:
				Script.enableHelper("6450 kog_sun_stone_a", true);
				Script.enableHelper("6451 kog_sun_stone_b", true);
				Script.enableHelper("6452 kog_sun_stone_c", true);
				Script.enableHelper("6453 kog_sun_stone_d", true);
				break;
		}
		
		// The result is 1 if any A fragment is at 2 and -1 otherwise, so this helper shows as soon
		// as one fragment is in.
		int state5 = getFragmentsInsertedStones01();
		if (state5 == 1)
		{
			Script.enableHelper("6508 kog_sun_stone_a", true);
		}
		else
		{
			Script.enableHelper("6508 kog_sun_stone_a", false);
		}
		
		// Both are hidden first. Only a count of exactly 1 or 2 turns helpers back on, and any
		// other count leaves both hidden.
		Script.enableHelper("6513 kog_sun_stone_a", false);
		Script.enableHelper("6514 kog_sun_stone_b", false);
		
		int state6 = getFragmentsInsertedStones02();
		if (state6 == 2)
		{
			Script.enableHelper("6513 kog_sun_stone_a", true);
			Script.enableHelper("6514 kog_sun_stone_b", true);
		}
		else if (state6 == 1)
		{
			Script.enableHelper("6513 kog_sun_stone_a", true);
		}
		
		// Same pattern for the C stone: only counts 1 to 3 turn helpers on, lit in order as a,
		// then a and b, then a, b and c.
		Script.enableHelper("6519 kog_sun_stone_a", false);
		Script.enableHelper("6520 kog_sun_stone_b", false);
		Script.enableHelper("6521 kog_sun_stone_c", false);
		
		switch (getFragmentsInsertedStones03())
		{
		   	case 1:
				Script.enableHelper("6519 kog_sun_stone_a", true);
				break;
			case 2:
				Script.enableHelper("6519 kog_sun_stone_a", true);
				Script.enableHelper("6520 kog_sun_stone_b", true);
				break;
			case 3:
				Script.enableHelper("6519 kog_sun_stone_a", true);
				Script.enableHelper("6520 kog_sun_stone_b", true);
				Script.enableHelper("6521 kog_sun_stone_c", true);
			    break;
		}
		
		// Each lever whose active flag is not 1 has its timer routine called on entry; levers at 1
		// are skipped.
		if (Script.quest.getQuestHelperState("dd_lever01A_active") != 1)
		{
			ch2_ka_lever_01A.Lever_01A_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever01B_active") != 1)
		{
			ch2_ka_lever_01B.Lever_01B_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever02_active") != 1)
		{
			ch2_ka_lever_02.Lever_02_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever03_active") != 1)
		{
			ch2_ka_lever_03.Lever_03_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever04A_active") != 1)
		{
			ch2_ka_lever_04A.Lever_04A_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever04B_active") != 1)
		{
			ch2_ka_lever_04B.Lever_04B_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever05A_active") != 1)
		{
			ch2_ka_lever_05A.Lever_05A_Timer();
		}
		
		if (Script.quest.getQuestHelperState("dd_lever05B_active") != 1)
		{
			ch2_ka_lever_05B.Lever_05B_Timer();
		}
		
		// BARKS
		if (Script.quest.getQuestHelperState("new_location_kogogaak") == 1)
		{
			Script.quest.setQuestHelperState("new_location_kogogaak", 2);
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
		}
		else
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
		}
	}

	/// <summary>
	/// Called by each elemental's OnDeath after a one second delay, so it can run up to four times.
	/// The door opens only when all four elemental flags are 3 and the counter is still 1. Because
	/// the counter is set to 2 before DoorOpen starts, any later call fails the check and the
	/// cutscene runs once.
	/// </summary>
	public static void CheckAllSacrificeOpenDoor()
	{
		if (Script.quest.getQuestHelperState("ch2_ka_fireelemental") == 3 && Script.quest.getQuestHelperState("ch2_ka_airelemental") == 3 && Script.quest.getQuestHelperState("ch2_ka_poisonelemental") == 3 && Script.quest.getQuestHelperState("ch2_ka_waterelemental") == 3 && Script.quest.getQuestHelperState("ch2_ka_elementalcounter") == 1)
		{
			Script.quest.setQuestHelperState("ch2_ka_elementalcounter", 2);
			Game.DoCoroutine(DoorOpen());
		}
	}
	
	/// <summary>
	/// The door opens in a fixed sequence: a one second wait, a camera move to the sun stone
	/// helper, the open animation together with the obstacle removal, an autosave, and only after a
	/// further 4.5 seconds the quest step to 14.
	/// </summary>
	public static IEnumerator DoorOpen()
	{
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition ("ch2_ka_sunstone_04", 1f, 3.5f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.playHelperAnimation("sacrificedoor", "open");
		ScriptShadows.remove_obstacle("ch2_ka_sacrificedoor_kolizia01");
		Script.fx.spawnFX("fx_gate_open_spawner", "sacrifice_door_fx_helper", false);
		// The save happens once the counter is 2 and the obstacle is gone, but before
		// kogog_side2_105 reaches 14.
		ScriptShadows.autosave(false);
		yield return CutsceneWait.WaitForSeconds(4.5f);
		// Trace from a quest step below 11: the first three sacrifices set 11, 12 and 13, the
		// fourth leaves 13, and this line sets 14.
		Script.quest.setQuestState("kogog_side2_105", 14);
	}

	/// <summary>
	/// Returns 1 or -1 rather than a count, so any one of the four A flags at 2 is enough. The
	/// caller compares only against 1.
	/// </summary>
	static int getFragmentsInsertedStones01()
	{
		bool hasStone = Script.quest.getQuestHelperState("ch2_stonesun_A_01") == 2 || 
						Script.quest.getQuestHelperState("ch2_stonesun_A_02") == 2 ||
						Script.quest.getQuestHelperState("ch2_stonesun_A_03") == 2 ||
						Script.quest.getQuestHelperState("ch2_stonesun_A_04") == 2;
		return hasStone ? 1 : -1;
	}

	/// <summary>
	/// Counts the B fragment flags that are exactly 2, giving a result from 0 to 4.
	/// </summary>
	static int getFragmentsInsertedStones02()
	{
		int count = 0;
		string[] fragmentNames = new string[] { "ch2_stonesun_B_01", "ch2_stonesun_B_02", "ch2_stonesun_B_03", "ch2_stonesun_B_04" };

		foreach (var fragment in fragmentNames)
		{
			if (Script.quest.getQuestHelperState(fragment) == 2)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Counts the C fragment flags that are exactly 2, giving a result from 0 to 4, although the
	/// caller lights helpers only for counts 1 to 3.
	/// </summary>
	static int getFragmentsInsertedStones03()
	{
		int count = 0;
		string[] fragmentNames = new string[] { "ch2_stonesun_C_01", "ch2_stonesun_C_02", "ch2_stonesun_C_03", "ch2_stonesun_C_04" };

		foreach (var fragment in fragmentNames)
		{
			if (Script.quest.getQuestHelperState(fragment) == 2)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Counts the four top sun stone fragments that are exactly 2; flags at any other value do not
	/// count. The result runs from 0 to 4 and drives the switch in OnPostEnter.
	/// </summary>
	static int getFragmentsInsertedStones()
	{
		int count = 0;
		string[] fragmentNames = new string[] { "ch2_stonesun01", "ch2_stonesun02", "ch2_stonesun03", "ch2_stonesun04" };

		foreach (var fragment in fragmentNames)
		{
			if (Script.quest.getQuestHelperState(fragment) == 2)
			{
				count++;
			}
		}

		return count;
	}
}
