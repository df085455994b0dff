/*
 * Runs the lower crypts demo map: the first arrival goes through a fade, an intro video and a
 * one-time setup, while later arrivals set up the map straight away. The static newGame flag picks
 * the path. Awake, OnEnable, Start and Update hold the "video" mixer snapshot while it is set.
 * OnPlayersReady fades in and, when the fade ends, StartVideo plays the video; its finish or skip
 * event leads through OnFadeInAfterVideo to SetupMap, which clears newGame. OnEnter and
 * OnPostEnter apply quest state to the scene objects, and several events reset the split boss
 * controller's death count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ch1_lower_crypts_demo_mapscript : MapScript
{
	/// <summary>
	/// Static, so it is shared by every instance; it stays true until SetupMap clears it, and
	/// Start, OnPlayersReady and the audio hooks all branch on it.
	/// </summary>
	public static bool newGame = true;
	public const string videoName = "travelog_crypt_01";
	public const float startTutDelay = 1f;

	public lc_splitable_enemy_controller splitableBossController;

	/// <summary>
	/// Filled by FindObjectOfType in Start or StartVideo; it can be null when the scene has no
	/// SubtitleVideoPlayer, which is why Start and OnFadeInAfterVideo test it first.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;
	/// <summary>
	/// Makes Update apply the video snapshot on its first frame only, instead of every frame while
	/// newGame is true.
	/// </summary>
	private bool m_updatedCalled;
	private bool m_switchToDevourer;
	private float m_startDelayTutorialDelayTimer;
	private bool m_tutorialStart;

	private int ch1_lc_tut_death_enter;

	public override void Awake()
	{
		base.Awake();

		if (ch1_lower_crypts_demo_mapscript.newGame)
		{
			AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
		}
	}

	public void OnEnable()
	{
		if (ch1_lower_crypts_demo_mapscript.newGame)
		{
			AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
		}

		// Zeroes the boss controller's dead-splitter count each time this component is enabled, so
		// a count from an earlier attempt does not carry over.
		splitableBossController.Reset();
	}

	public override void Start()
	{
		// Start always switches to the DEMO_GAMESCON mode, so InitHorny grants the demo kit and
		// lc_travelpoint_camp loads the matching demo level.
		Game.demo_mode = Game.GAME_MODE.DEMO_GAMESCON;
		// Returning path: hides the leftover video image, then runs base.Start, OnEnter and
		// OnPostEnter directly; unlike SetupMap, it does not unpause, restore input or show the
		// Basics tutorial.
		if (!ch1_lower_crypts_demo_mapscript.newGame)
		{
			if (m_videoPlayer)
			{
				m_videoPlayer.GetComponent<RawImage>().enabled = false;
			}
			else
			{
				m_videoPlayer = FindObjectOfType<SubtitleVideoPlayer>();
				if (m_videoPlayer)
				{
					m_videoPlayer.GetComponent<RawImage>().enabled = false;
				}
			}

			base.Start();
			OnEnter();
			OnPostEnter();
		}
		else
		{
			AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
		}
	}

	public void Update()
	{
		if(ch1_lower_crypts_demo_mapscript.newGame)
		{
			if (!m_updatedCalled)
			{
				m_updatedCalled = true;
				AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
			}
		}

		// While m_tutorialStart is set, frame time builds up until it reaches startTutDelay (1
		// second); after that the flag is cleared and SetupMap runs once.
		if (m_tutorialStart)
		{
			if (m_startDelayTutorialDelayTimer < startTutDelay)
			{
				m_startDelayTutorialDelayTimer += Time.deltaTime;
			}
			else
			{
				m_tutorialStart = false;
				SetupMap();
				return;
			}
		}
	}

	public override void OnPlayersReady()
	{
		base.OnPlayersReady();

		// After the first run newGame is cleared, so later player-ready events skip the fade and
		// video.
		if (ch1_lower_crypts_demo_mapscript.newGame)
		{
			// StartVideo is passed as the fade's end callback, so the video begins only after the
			// fade finishes; input stays ignored until SetupMap re-enables it.
			GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.5f, 0.5f, new GuiFaderController.OnEndCallback(StartVideo), null);
			Game.player.SetIgnoreInput(true);
			ScriptShadows.switch_to_player("spirit");
			InitHorny();
		}
	}

	public override void MapEnd()
	{
		base.MapEnd();
	}
	
	public override void OnSaveDataLoaded()
	{
		// A loaded save starts with a zero dead-splitter count.
		splitableBossController.Reset();
	}

	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
		// Picking up key02 moves main1_7 to 15 when the ch1bossdoor helper state is 1, and to 16
		// for any other value.
		if (name == "key02")
		{
			if (Script.quest.getQuestHelperState("ch1bossdoor") == 1)
			{
				Script.quest.setQuestState("main1_7", 15);
			}
			else
			{
				Script.quest.setQuestState("main1_7", 16);
			}
			return;
		}
		else
		{
			if (name == "special06")
			{
				Script.quest.setQuestState("quest_tomeofsmithery", 8);
				if (ScriptShadows.is_enabled_player("eria"))
				{
					EviaBark();
					return;
				}
			}
			else
			{
				if (name == "special_owlamulet")
				{
					Script.quest.setQuestState("quest_ghostbrother", 3);
					return;
				}
				// The spider quest only follows item pickups once it is past state 1. Its state
				// becomes the special03 count plus 3, so holding 2 gives state 5; the unsigned
				// count is cast back to int.
				if (name == "special03" && Script.quest.getQuestState("spidercull_side1_1021") > 1)
				{
					Script.quest.setQuestState("spidercull_side1_1021", (int)(ScriptShadows.get_item_num("special03") + 3u));
				}
			}
		}
	}

	/// <summary>
	/// Runs on every entry, before OnPostEnter. It marks travel_check, removes the guard lich
	/// collision once that helper state is 2, and disables interaction on the 30 puzzle boxes (A1
	/// to F5) and both walls.
	/// </summary>
	public void OnEnter()
	{
		Script.quest.setQuestHelperState("travel_check", 1);
		ScriptShadows.map_entering("#2509");
		if (Script.quest.getQuestHelperState("dd_wall_guardlich") == 2)
		{
			ScriptShadows.remove_obstacle("dd_wall_guardlich_kolizia");
		}
		ScriptShadows.disable_interaction("dd_puzzleboxanim_A1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_A2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_A3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_A4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_A5");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_B1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_B2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_B3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_B4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_B5");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_C1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_C2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_C3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_C4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_C5");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_D1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_D2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_D3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_D4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_D5");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_E1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_E2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_E3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_E4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_E5");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_F1");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_F2");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_F3");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_F4");
		ScriptShadows.disable_interaction("dd_puzzleboxanim_F5");
		ScriptShadows.disable_interaction("dd_wall01");
		ScriptShadows.disable_interaction("dd_wall02");
	}

	public void OnPostEnter()
	{
		// Restores the scene to match the saved quest state. It must run after OnEnter, because
		// several obstacles and actors set here depend on the entry setup.
		if (Script.quest.getQuestState("quest_ghostbrother") == 1)
		{
			ScriptShadows.disable_interaction("dd_deadbody03");
		}
		// Values 2 to 4 choose the matching broken animation for the skull gate; any other value
		// leaves the gate alone.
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
		// The fire trap particle stops outside the dream world once the puzzle box effect is at 2
		// and the floor puzzle is not at 16.
		if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("dd_puzzlebox_effect_active") == 2 && Script.quest.getQuestHelperState("dd_puzzleflour") != 16)
		{
			ScriptShadows.stop_particle("5870 OUTLAW_puzzlefiretrap_v01");
		}
		// States above 11 repeat what magic_field does on success (it sets 12): the orbs appear
		// and the barrier and its effects go away.
		if (Script.quest.getQuestState("main1_7") > 11)
		{
			Script.fx.spawnFX("fx_red_orb_spawner", "red_orb_spawn_point");
			Script.fx.spawnFX("fx_blue_orb_spawner", "blue_orb_spawn_point");
			ScriptShadows.hide_object("4949 prison_barrier");
			ScriptShadows.hide_object("4948 barrier");
			Script.enableHelper("guard_door_kolizia", false);
			Script.enableHelper("magicFieldEffect", false);
		}
		else
		{
			ScriptShadows.show_object("4949 prison_barrier");
			ScriptShadows.show_object("4948 barrier");
		}
		// Any enemy spawn helper left at 2 or 4 goes back to 1 on entry; with 7 helpers and 2
		// states there are 14 checks.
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
		if (Script.quest.getQuestHelperState("currentchapter") > 1)
		{
			ScriptShadows.show_object("4531 wall_02");
		}
		else
		{
			ScriptShadows.hide_object("4531 wall_02");
		}
		// The camp travel point is enabled only in chapter 1 or earlier, and only when
		// skullgate_counter is exactly 4; it is disabled in every other case.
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
		// The stairs barrier is set twice, and the ch1_darmokstairs_bariera check below runs last,
		// so it decides the result. For example, main1_8 at 3 with that helper not 1 still
		// recreates the stairs barrier.
		if (Script.quest.getQuestState("main1_8") == 3)
		{
			ScriptShadows.remove_obstacle("dd_bossfight_door_barrier");
			ScriptShadows.remove_obstacle("dd_bossfight_stairs_barrier");
		}
		else
		{
			ScriptShadows.create_obstacle("dd_bossfight_door_barrier");
			ScriptShadows.create_obstacle("dd_bossfight_stairs_barrier");
		}
		// Before main1_7 reaches 17, both boss actors are made non-hostile and disabled; nothing
		// in this method re-enables them at 17 or above.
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
		Script.fx.enableFX(false, "fx_right_budha_flame");
		Script.fx.enableFX(false, "fx_left_budha_flame");
		// The new-location bark plays once: helper state 1 moves to 2 and returns early, and every
		// other case plays the "again" bark.
		if (Script.quest.getQuestHelperState("new_location_lowcrypts") == 1)
		{
			Script.quest.setQuestHelperState("new_location_lowcrypts", 2);
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
			return;
		}
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
	}

	/// <summary>
	/// Queues four bark lines on the current player, each for 2 seconds at high voiceover priority;
	/// it is called when special06 is picked up while eria is enabled.
	/// </summary>
	public static void EviaBark()
	{
		Script.showBark(Game.player, 3860, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
		Script.showBark(Game.player, 3861, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
		Script.showBark(Game.player, 3862, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
		Script.showBark(Game.player, 3863, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
	}

	/// <summary>
	/// Undoes what StartVideo changed: stops the video, resumes music, restores audio and turns the
	/// reverb zones back on.
	/// </summary>
	private void OnFadeInAfterVideo()
	{
		if (m_videoPlayer)
		{
			m_videoPlayer.Stop();
		}
		MusicPlayer.Resume(0.5f);
		AudioManager.Restore(0.5f);
		Debug.Log("SNAPSHOT MAIN SET from mapscript OnFadeInAfterVideo");
		Game.Instance.EnableReverbZones(true);
	}

	/// <summary>
	/// Completes the first-time entry. It runs the same setup as the returning path in Start, then
	/// gives back input, unpauses, clears newGame and shows the Basics tutorial.
	/// </summary>
	private void SetupMap()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
		Game.player.SetIgnoreInput(false);
		Game.Instance.SetPaused(false);
		ch1_lower_crypts_demo_mapscript.newGame = false;
		// Marks that the intro has finished for this map script.
		m_switchToDevourer = true;
		AudioManager.Restore(0.5f);
		TutorialManager.Show(TutorialMessageType.Basics, false);
	}

	/// <summary>
	/// Called only on the newGame path from OnPlayersReady. main1_7 is only raised to 3, never
	/// lowered, and in the publisher or Gamescom demo modes the three party members get experience
	/// and starting gear.
	/// </summary>
	private void InitHorny()
	{
		MusicPlayer.Play("common");
		ScriptShadows.create_obstacle("dd_wall_guardlich_kolizia");
		if (Script.quest.getQuestState("main1_7") < 3)
		{
			Script.quest.setQuestState("main1_7", 3);
		}
		if (Game.demo_mode == Game.GAME_MODE.DEMO_PUBLISHER || Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
		{
			ScriptShadows.add_exp(2000uL);
			ScriptShadows.add_item("light_armor_01", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("light_boots_01", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("light_gloves_01", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("light_helm_01", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_01_demo", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("potion_01", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("potion_04", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("potion_37", "", Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("light_bow_01_demo", "ishkai_meta", Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_body_01", "ishkai_meta", Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_01", "ishkai_meta", Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("rune_body_01", "devourer_meta", Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_01", "devourer_meta", Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_01_a_demo", "devourer_meta", Game.Instance.GetUsablePlayer("devourer_meta"), true);
		}
	}

	/// <summary>
	/// Looks up the video player again each time, so this expects a SubtitleVideoPlayer in the
	/// scene. Listeners are removed before they are added so a repeated call does not register them
	/// twice.
	/// </summary>
	private void StartVideo()
	{
		MusicPlayer.Pause(0.5f);
		Game.Instance.EnableReverbZones(false);
		m_videoPlayer = FindObjectOfType<SubtitleVideoPlayer>();
		m_videoPlayer.onFinish.RemoveListener(new UnityEngine.Events.UnityAction(this.OnVideoFinished));
		m_videoPlayer.onSkip.RemoveListener(new UnityEngine.Events.UnityAction(this.OnVideoSkipped));
		m_videoPlayer.onFinish.AddListener(new UnityEngine.Events.UnityAction(this.OnVideoFinished));
		m_videoPlayer.onSkip.AddListener(new UnityEngine.Events.UnityAction(this.OnVideoSkipped));
		m_videoPlayer.Play();
	}

	public void OnVideoFinished()
	{
		OnFadeInAfterVideo();
		SetupMap();
	}

	/// <summary>
	/// Skipping leads to the same fade-out and map setup as a normal finish.
	/// </summary>
	public void OnVideoSkipped()
	{
		OnVideoFinished();
	}

	public override void OnPlayerDeath(PlayerController player)
	{
		base.OnPlayerDeath(player);
		// The death tutorial shows once per map script instance and is not triggered by
		// devourer_meta; the boss count reset below runs on every death.
		if (ch1_lc_tut_death_enter == 0 && player.uniqueName != "devourer_meta")
		{
			ch1_lc_tut_death_enter = 1;
			TutorialManager.Show(TutorialMessageType.Ress_onDeath, false);
		}
		splitableBossController.Reset();
	}
}
