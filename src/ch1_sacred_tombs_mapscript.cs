/*
 * Sets up the tombs map. On start it runs the DLC wraith setup, sets travel_check, hides the
 * tentacles and disables traps whose levers are done. On the awakening state it also begins the
 * opening: audio is muted, the party is reduced to the spirit, and StartVideo is hooked to the
 * fake-loading fade. When the video finishes or is skipped, or no video player exists, VideoFinish
 * restores audio and input and calls Start02. Start02 stages the Krenze scene and schedules
 * dd_cutscenebox.DevourerSpawn. The class is registered as a switchable for both worlds, and a
 * start-area obstacle toggles on each world switch.
 */
using UnityEngine;

public class ch1_sacred_tombs_mapscript : MapScript, brireto.ISwitchable
{
	public FollowingProjectile soulEatProjectile;
	public FollowingProjectile soulCameraProjectile;

	/// <summary>
	/// Set by StartVideo from the GUI video instance. VideoFinish checks it for null before
	/// touching player input, the GUI or listeners.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	public override void Start() 
	{
        base.Start();

        // Runs on every map start, before the rest of the setup.
        DLC();

        Script.quest.setQuestHelperState("travel_check",1);

		Script.enableHelper("tentacles", false);

        // A lever helper state of 2 keeps that lever's traps disabled on each load. The first
        // lever covers traps 1, 3 and 5, and the second covers traps 2 and 4.
        if(Script.quest.getQuestHelperState("dd_traplever01_done") == 2)
        {
            ScriptShadows.disable_RPG("dd_trap01");
            ScriptShadows.disable_RPG("dd_trap03");
            ScriptShadows.disable_RPG("dd_trap05");
        }
        if(Script.quest.getQuestHelperState("dd_traplever02_done") == 2)
        {
            ScriptShadows.disable_RPG("dd_trap02");
            ScriptShadows.disable_RPG("dd_trap04");
        }

        // Only state 1 runs the opening. The state becomes 2 a few lines below, so later loads
        // skip it.
        if(Script.quest.getQuestHelperState("awakening") == 1)
        {
            // The 0.001 second durations make the music pause and mixer change take effect at
            // once, before the video.
            MusicPlayer.Pause(0.001f);
            Game.Instance.EnableReverbZones(false);
            AudioManager.TransitionToAudioMixerSnapshot("video", 0.001f);
            
            Script.gui.enableGui(false);
            
            Script.quest.setQuestHelperState("awakening",2);

            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();

            // Five characters are disabled but only four are unlearned, since carissa is only
            // disabled. After that, the spirit is set as the player.
            ScriptShadows.disable_player("kalig_meta");
            ScriptShadows.disable_player("jasker_meta");
            ScriptShadows.disable_player("eria");
            ScriptShadows.disable_player("ishkai");
            ScriptShadows.disable_player("carissa");

            ScriptShadows.unlearn_player("kalig_meta");
            ScriptShadows.unlearn_player("jasker_meta");
            ScriptShadows.unlearn_player("eria");
            ScriptShadows.unlearn_player("ishkai");

            ScriptShadows.set_player("spirit");

        	Script.quest.setQuestHelperState("currentchapter",1);

            Game.player.FadeOut(0.1f);
            // Removing the handler before adding it keeps exactly one StartVideo subscription,
            // even if Start runs again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= StartVideo;
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += StartVideo;
        }

        RegisterSwitchable();
    }

    public void DLC()
    {
        // With the DLC and arcanum_secret_sub_1 at 2 or 3, setup runs once, because the init
        // helper is set to 2 first. It spawns the wraith only if no wraith exists or it is dead.
        // Without the DLC, a living wraith is removed.
        if (DLCManager.IsDLCAvailable("dlc_arcanum"))
        {
            if (Script.quest.getQuestState("arcanum_secret_sub_1") == 2 ||
                Script.quest.getQuestState("arcanum_secret_sub_1") == 3)
            {
                if (Script.quest.getQuestHelperState("dlc_arc_wraith_st_init") != 2)
                {
                    Script.quest.setQuestHelperState("dlc_arc_wraith_st_init", 2);

                    Actor dlc_arc_wraith = Script.actor.getActor("dlc_arc_wraith_1");
                    if (dlc_arc_wraith == null || (dlc_arc_wraith && dlc_arc_wraith.isDead))
                    {
                        Script.actor.spawner.spawn("dlc_arc_wraith_spawn_point", "dlc_arc_wraith_spawner", "dlc_arc_wraith_1", 2, -1);
                    }
                }
            }
        }
        else
        {
            Actor dlc_arc_wraith = Script.actor.getActor("dlc_arc_wraith_1");
            if (dlc_arc_wraith && (dlc_arc_wraith.isDead == false))
            {
                dlc_arc_wraith.RemoveFromScene();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Pairs with RegisterSwitchable, which is called at the end of Start.
        RemoveSwitchable();
    }

    void StartVideo()
    {
        // If the GUI holds no video instance, m_videoPlayer keeps its previous value, which is
        // null on the first run.
        if (GuiResources.Instance.videoInstance)
        {
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }


        if (m_videoPlayer != null)
        {
            // While the video plays, menus are blocked, player input is ignored and the cutscene
            // GUI is hidden. VideoFinish reverses all three.
            GuiMain.Instance.disableMenuOpening = true;

            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.HideGuiCutscene();

            m_videoPlayer.skippable = true;

            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();

            // Assigning null drops every handler of the fade event, not just StartVideo, so a
            // later fade does not start the video again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

            // Skip and finish both run VideoFinish, which removes both listeners there.
            m_videoPlayer.onSkip.AddListener(VideoFinish);
            m_videoPlayer.onFinish.AddListener(VideoFinish);

            m_videoPlayer.Play("travel_catacombs");
        }
        else
        {
            // With no video player, the video is skipped and VideoFinish runs at once. It still
            // restores audio and calls Start02.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            VideoFinish();
        }
    }

    public void VideoFinish()
    {
        // The player, GUI and listener restores run only when a video player was found. The audio
        // restore and Start02 run in either case.
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);

            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
        }


        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);
        Start02();  
	}

    public static void Start02()
    {

		// Does nothing unless startcutscene_done is 1. Cutscene14 in this class needs the same
		// value and moves it to 2.
		if(Script.quest.getQuestHelperState ("startcutscene_done") == 1)
		{
	        ScriptShadows.clear_inventory("spirit");
	        
	        Script.gui.enableGui(false);
	        
	        ScriptShadows.enable_dreamswitch(true);
	        
	        ScriptShadows.disable_controls();
	
	    	Script.fx.enableFX(true,"OUTLAW_JozkovaAura");
	    
	    	ScriptShadows.teleport_to("ch1_st_krenze","dd_cutscene_boxinviskrenze");
	    	ScriptShadows.look_at_player("ch1_st_krenze");
	        ScriptShadows.player_look_at("ch1_st_krenze");
	    	Script.actor.setTrigger("ch1_st_krenze","BackStand");
	
	        // After 3.0 seconds dd_cutscenebox.DevourerSpawn runs. When this method returns, the
	        // GUI, controls and menu opening are all still disabled.
	        Script.CallWithDelay (3.0f, dd_cutscenebox.DevourerSpawn);

	        Script.fx.spawnFXOnActor("hooded_man_spawn","ch1_st_krenze",false);
	        Script.fx.spawnFXOnActor("fx_hooded_man_ritual","ch1_st_krenze",false);
	        
	        GuiMain.Instance.disableMenuOpening = true;
		}
    }
    
    /// <summary>
    /// Ends the BackStand pose that Start02 set on Krenze and fades the player in over 2 seconds.
    /// It spawns the summon effects at start_flag and on the player, then schedules
    /// dd_cutscenebox.Cutscene14 after 2.5 seconds.
    /// </summary>
    public static void DevourerSpawn()
    {
        Script.actor.resetTrigger("ch1_st_krenze","BackStand");
        Game.player.FadeIn(2.0f);

        Script.fx.spawnFX("fx_devourer_summon_alt_spawner", "start_flag", false);        
        Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", Game.player.uniqueName, false);

        Script.CallWithDelay (2.5f, dd_cutscenebox.Cutscene14);
    }
    
    /// <summary>
    /// Guarded by startcutscene_done being 1, and sets it to 2, so its body runs once. It returns
    /// controls, cutscene skip, saving and GUI, then starts the Krenze dialogue.
    /// </summary>
    public static void Cutscene14()
    {	
		if(Script.quest.getQuestHelperState ("startcutscene_done") == 1)
		{
			Script.quest.setQuestHelperState ("startcutscene_done", 2);
	        ScriptShadows.enable_controls();
	        ScriptShadows.enable_cutscene_skip();
	        
	        ScriptShadows.enable_save();
	        Script.gui.enableGui(true);
	        
	        ScriptShadows.start_dialogue("dialogue_krenze_start",true);
		}
    }
    
    public override void OnPlayerDeath(PlayerController player)
    {
        base.OnPlayerDeath (player);
    }

    /// <summary>
    /// Sets tutorial_death to 2 and shows the on-death tutorial; ShowBfHint does the same for the
    /// boss fight hint.
    /// </summary>
    public static void ShowDeathTutorial()
    {
        Script.quest.setQuestHelperState("tutorial_death", 2);
        TutorialManager.Show(TutorialMessageType.Ress_onDeath);
    }

    public static void ShowBfHint()
    {
        Script.quest.setQuestHelperState("tutorial_bf_hint",2);
        TutorialManager.Show(TutorialMessageType.Bossfight);
    }

    /// <summary>
    /// Entering the real world re-enables the start-area obstacle only once main1_2 is above 1.
    /// Entering the dream world always clears it.
    /// </summary>
    public void SwitchToRealworld()
    {
		if(Script.quest.getQuestState("main1_2") > 1)
		{
			Script.actor.setNavMeshObstacleEnabled("start_area_obstacle",true);
		}
    }
    
    public void SwitchToDreamworld()
    {
        Script.actor.setNavMeshObstacleEnabled("start_area_obstacle",false);
    }
    
    public void RegisterSwitchable()
    {
        if(Game.Instance)
        {
            Game.Instance._AddSwitchableObject(this);
        }
    }
    
    public void RemoveSwitchable()
    {    
        if(Game.Instance)
        {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }
    
    public WorldType switcher
    {
        get
        {
            return WorldType.BOTH;
        }
    }
}
