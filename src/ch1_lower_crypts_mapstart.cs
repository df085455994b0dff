/*
 * Map script for the lower crypts that rebuilds scene state from saved quest values each time the
 * map starts. Start runs OnEnter and then OnPostEnter, which read quest and helper states and
 * switch obstacles, FX, actors, animations and interactions to match. OnPostEnter also re-arms the
 * helper states used by the ch1_lc_espawn triggers. At runtime, hooks react to the active
 * character (skull gate damage immunity), to picked-up items (quest states and barks) and to save
 * loads and enabling (boss controller reset). StartVideo and VideoFinish pair up to play a
 * skippable video with input and menus blocked, then give control back.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ch1_lower_crypts_mapstart : MapScript
{
	/// <summary>
	/// OnEnable dereferences this field, so it must be assigned before the component is enabled.
	/// </summary>
	public lc_splitable_enemy_controller splitableBossController;
	public FollowingProjectile soulEatProjectile;
	/// <summary>
	/// StartVideo sets this field, and VideoFinish does nothing while it is null.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	public override void Start()
	{
		// Order matters: base.Start runs first, then OnEnter, then OnPostEnter, and the two checks
		// below come after all of them.
		base.Start();
		OnEnter();
		OnPostEnter();
		if (Script.quest.getQuestState("main1_7") < 18)
		{
			// Start enables the boss door click only while main1_7 is below 18. At 18 or above,
			// Start leaves its interaction untouched.
			ScriptShadows.enable_interaction("dd_bossfight_door_click");
		}
		if (Script.quest.getQuestHelperState("dd_key01") < 2)
		{
			// The body stays non-interactable until dd_key01 reaches 2.
			Script.obj.makeInteractable("dd_deadbody02", false);
		}
	}

	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
		Game.canSwitchActors = true;
	}

	private void StartVideo()
	{
		// If the video instance has no SubtitleVideoPlayer, nothing below runs, so input and menus
		// are never blocked.
		m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
		if (m_videoPlayer != null)
		{
			// Menu opening, player input and the GUI are locked before playback, and VideoFinish
			// restores each of them.
			GuiMain.Instance.disableMenuOpening = true;
			Game.player.SetIgnoreInput(true);
			GuiMain.Instance.HideGuiCutscene();
			m_videoPlayer.skippable = true;
			m_videoPlayer.gameObject.SetActive(true);
			m_videoPlayer.Initialized();
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			// VideoFinish is attached to both skip and finish, so whichever fires first gives
			// control back.
			m_videoPlayer.onSkip.AddListener(new UnityAction(VideoFinish));
			m_videoPlayer.onFinish.AddListener(new UnityAction(VideoFinish));
			m_videoPlayer.Play("travel_catacombs", null);
		}
	}

	public void VideoFinish()
	{
		if (m_videoPlayer != null)
		{
			m_videoPlayer.gameObject.SetActive(false);
			Game.player.SetIgnoreInput(false);
			GuiMain.Instance.ShowGuiCutscene();
			GuiMain.Instance.disableMenuOpening = false;
			// The finish listeners and the skip listener are removed here.
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveListener(new UnityAction(VideoFinish));
		}
	}

	public override void MapEnd()
	{
		base.MapEnd();
	}

	public override void OnSaveDataLoaded()
	{
		// This is the same reset as OnEnable, applied again after a save is loaded.
		splitableBossController.Reset();
	}

	private void OnEnable()
	{
		splitableBossController.Reset();
	}

	public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
	{
		base.OnPlayersChanged(oldPlayer, newPlayer);
		// Only ironclad_meta can damage the skull gate: its minimum health drops to 0 and its
		// damage immunity is removed. Switching to any other character restores the immunity but
		// leaves the minimum health at 0.
		if (newPlayer.uniqueName == "ironclad_meta")
		{
			Script.actor.setActorMinimumHealthPercentage("skull_gate", 0f);
			Script.actor.removeImunity("skull_gate", Actor.ImmunityType.Damage);
		}
		else
		{
			Script.actor.addImunity("skull_gate", Actor.ImmunityType.Damage);
		}
	}

	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
		if (name == "key02")
		{
			// Picking up key02 sets main1_7 to 15 if ch1bossdoor is 1, and to 16 otherwise.
			if (Script.quest.getQuestHelperState("ch1bossdoor") == 1)
			{
				Script.quest.setQuestState("main1_7", 15);
			}
			else
			{
				Script.quest.setQuestState("main1_7", 16);
			}
		}
		else
		{
			if (name == "special06")
			{
				Script.quest.setQuestState("quest_tomeofsmithery", 8);
				// The quest state is set either way, but barks 3860 to 3863 play only while eria
				// is an enabled player.
				if (ScriptShadows.is_enabled_player("eria"))
				{
					Script.showBark(Game.player, 3860, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
					Script.showBark(Game.player, 3861, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
					Script.showBark(Game.player, 3862, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
					Script.showBark(Game.player, 3863, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
				}
				return;
			}
			if (name == "special05")
			{
				// OnPostEnter sets the same altar state from the inventory on later entries.
				Script.obj.makeInteractable("dd_secret01altar", true);
			}
		}
	}

	public void OnEnter()
	{
		Script.quest.setQuestHelperState("travel_check", 1);
		ScriptShadows.map_entering("#2509");
		if (Script.quest.getQuestHelperState("dd_wall_guardlich") == 2)
		{
			ScriptShadows.remove_obstacle("dd_wall_guardlich_kolizia");
		}
		// The coffin barrier FX is spawned on every entry until dd_secret01_lich01 is exactly 2.
		if (Script.quest.getQuestHelperState("dd_secret01_lich01") != 2)
		{
			Script.fx.spawnFX("fx_barrier_magic_coffin_spawner", "coffin_lever", "fx_coffin_barrier", true);
		}
		// This runs on every entry, whatever the quest state.
		Script.obj.makeInteractable("dd_secret01paka", false);
	}

	public void OnPostEnter()
	{
		// Counter values 2, 3 and 4 select the broken2 to broken4 triggers, and any other value
		// selects none.
		if (Script.quest.getQuestHelperState("skullgate_counter") == 2)
		{
			Script.actor.setTrigger("skull_gate", "broken2");
		}
		else if (Script.quest.getQuestHelperState("skullgate_counter") == 3)
		{
			Script.actor.setTrigger("skull_gate", "broken3");
		}
		else if (Script.quest.getQuestHelperState("skullgate_counter") == 4)
		{
			Script.actor.setTrigger("skull_gate", "broken4");
		}
		// From main1_7 at 12 onward, both orbs are spawned and the guard_door_kolizia and
		// magicFieldEffect helpers are disabled.
		if (Script.quest.getQuestState("main1_7") > 11)
		{
			Script.fx.spawnFX("fx_red_orb_spawner", "red_orb_spawn_point", false);
			Script.fx.spawnFX("fx_blue_orb_spawner", "blue_orb_spawn_point", false);
			Script.enableHelper("guard_door_kolizia", false);
			Script.enableHelper("magicFieldEffect", false);
		}
		// This block re-arms the ambush triggers: state 2 goes back to 1. Example: a save with
		// lowcrypts_enemyspawn_05 at 2 loads as 1, and walking into ch1_lc_espawn_05 spawns its
		// four zombies again.
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_01") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_01", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_02") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_02", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_03") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_03", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_04") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_04", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_05") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_05", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_06") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_06", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_07") == 2)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_07", 1);
		}
		// State 4 also returns to 1, but state 3 is never touched here. A trigger at 3 therefore
		// steps to 4 on its next entry and to 1 on the map entry after that.
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_01") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_01", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_02") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_02", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_03") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_03", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_04") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_04", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_05") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_05", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_06") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_06", 1);
		}
		if (Script.quest.getQuestHelperState("lowcrypts_enemyspawn_07") == 4)
		{
			Script.quest.setQuestHelperState("lowcrypts_enemyspawn_07", 1);
		}
		// The camp travel point is enabled only while currentchapter is at most 1 and
		// skullgate_counter is exactly 4. In later chapters it is always disabled.
		if (Script.quest.getQuestHelperState("currentchapter") <= 1)
		{
			if (Script.quest.getQuestHelperState("skullgate_counter") == 4)
			{
				Script.actor.enableActor(true, "lc_travelpoint_camp");
			}
			else
			{
				Script.actor.enableActor(false, "lc_travelpoint_camp");
			}
		}
		else
		{
			Script.actor.enableActor(false, "lc_travelpoint_camp");
		}
		if (Script.quest.getQuestHelperState("skullgate_counter") > 3)
		{
			ScriptShadows.disable_interaction("lc_skullgate");
		}
		// At main1_8 equal to 3 the door opens and both barriers are removed. Otherwise both
		// barriers are created and the door closes.
		if (Script.quest.getQuestState("main1_8") == 3)
		{
			ScriptShadows.remove_obstacle("dd_bossfight_door_barrier");
			ScriptShadows.remove_obstacle("dd_bossfight_stairs_barrier");
			Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "openfast", true);
		}
		else
		{
			ScriptShadows.create_obstacle("dd_bossfight_door_barrier");
			ScriptShadows.create_obstacle("dd_bossfight_stairs_barrier");
			Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "closefast", true);
		}
		// Below main1_7 17, Darmok and the ironclad zombie are made non-hostile and disabled. From
		// 17 on, this method does not change them.
		if (Script.quest.getQuestState("main1_7") < 17)
		{
			Script.actor.makeHostile("darmok", false);
			Script.actor.enableActor(false, "darmok");
			Script.actor.makeHostile("ironclad_zombie_enemy", false);
			Script.actor.enableActor(false, "ironclad_zombie_enemy");
		}
		if (Script.quest.getQuestState("quest_tomeofsmithery") >= 4)
		{
			Script.actor.setNavMeshObstacleEnabled("dd_barrier_key01", false);
			Script.actor.setNavMeshObstacleEnabled("dd_barrier_key01_02", false);
		}
		else
		{
			Script.actor.setNavMeshObstacleEnabled("dd_barrier_key01", true);
			Script.actor.setNavMeshObstacleEnabled("dd_barrier_key01_02", true);
		}
		// This check runs after the main1_8 block, so it decides the stairs barrier's final state.
		// For example, with main1_8 at 3 but this helper not 1, the barrier removed above is
		// created again.
		if (Script.quest.getQuestHelperState("ch1_darmokstairs_bariera") == 1)
		{
			ScriptShadows.remove_obstacle("dd_bossfight_stairs_barrier");
		}
		else
		{
			ScriptShadows.create_obstacle("dd_bossfight_stairs_barrier");
		}
		if (Script.quest.getQuestHelperState("dd_secret01gongstick") != 2)
		{
			Script.actor.enableObjects(false, "dd_secret01gongstick");
		}
		// The inventory sets the altar first, and the next check overrides it: with special05 held
		// but dd_secret01altar at 2, the altar ends up non-interactable.
		if (ScriptShadows.has_item("special05"))
		{
			Script.obj.makeInteractable("dd_secret01altar", true);
		}
		else
		{
			Script.obj.makeInteractable("dd_secret01altar", false);
		}
		if (Script.quest.getQuestHelperState("dd_secret01altar") == 2)
		{
			Script.obj.makeInteractable("dd_secret01altar", false);
		}
		if (Script.quest.getQuestHelperState("dd_secret01damagebox") == 2)
		{
			ScriptShadows.enable_RPG("dd_secret01damagebox");
		}
		else
		{
			ScriptShadows.disable_RPG("dd_secret01damagebox");
		}
		// Both flame FX and the phantom boss body are switched off on every entry.
		Script.fx.enableFX(false, "fx_right_budha_flame");
		Script.fx.enableFX(false, "fx_left_budha_flame");
		Script.actor.enableActor(false, "Phantom_Spirit_body_boss");
		// The new-location bark plays once, when the helper is 1, and the helper then moves to 2.
		// Any other value, including 0, gives the returning bark.
		if (Script.quest.getQuestHelperState("new_location_lowcrypts") == 1)
		{
			Script.quest.setQuestHelperState("new_location_lowcrypts", 2);
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
		}
		else
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
		}
	}
}
