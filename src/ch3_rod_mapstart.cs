/*
 * On map start, the code either plays the travelogue video first or sets up the map at once. Map
 * setup is OnEnter followed by OnPostEnter. When the helper state is 1, StartVideo is hooked to
 * the fake-loading fade event. StartVideo plays the video, and both skip and finish route to
 * VideoFinish. VideoFinish restores input, GUI and audio and only then runs the map setup. With no
 * video player found, VideoFinish runs immediately. OnPlayersReady forces the spirit player
 * outside the dream world and locks player switching. MapEnd unlocks it.
 */
using UnityEngine;
using System.Collections;

public class ch3_rod_mapstart : MapScript
{
    SubtitleVideoPlayer m_videoPlayer;
    public override void Start()
    {
        base.Start();

        // State 1 marks a pending travelogue. Moving it to 2 before the video plays means a later
        // Start takes the direct setup path.
        if (Script.quest.getQuestHelperState("ch3_root_travelog_played") == 1)
        {
            Script.quest.setQuestHelperState("ch3_root_travelog_played", 2);
            // Removing before adding leaves exactly one StartVideo subscription even if Start runs
            // again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= StartVideo;
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += StartVideo;
        }
        else
        {
            OnEnter();
            OnPostEnter();
        }
    }


    private void StartVideo()
    {
        if (GuiResources.Instance.videoInstance)
        {
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }
        if (m_videoPlayer != null)
        {
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.HideGuiCutscene();

            m_videoPlayer.skippable = true; // Set this to true to enable it
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();

            // Assigning null drops every subscriber of the fade event, not only StartVideo, so the
            // video cannot be started twice.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            // Skip and finish both lead to VideoFinish, which removes its onSkip listener and
            // clears the onFinish listeners.
            m_videoPlayer.onSkip.AddListener(VideoFinish);
            m_videoPlayer.onFinish.AddListener(VideoFinish);
            AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f);
            MusicPlayer.Pause(0.5f);

            // PlayVideo waits one real-time second, unaffected by time scale, before playing
            // "travel_tree".
            StartCoroutine(PlayVideo());
        }
        else
        {
            // Without a video player the video is skipped entirely, and VideoFinish performs only
            // the audio restore and map setup.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            VideoFinish();
        }
    }

    public IEnumerator PlayVideo()
    {
        yield return new WaitForSecondsRealtime(1f);
        m_videoPlayer.Play("travel_tree");
    }
    public void VideoFinish()
    {
        // The guard skips the UI and listener cleanup when no player was found, but audio restore
        // and map setup still run.
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
        }
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);
        OnEnter();
        OnPostEnter();
    }

	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
        // Outside the dream world the active player is switched to "spirit"; switching is disabled
        // on both paths.
        if (!ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_player("spirit", false);
            ScriptShadows.enable_playerswitch(false);
        }

        ScriptShadows.enable_playerswitch(false);
    }

    public void OnEnter()
    {
        ScriptShadows.map_entering("#2549");
        Script.quest.setQuestHelperState("travel_check", 8);
		Script.actor.enableActor (false, "graabak_enemy_dummy");
    }

    public void OnPostEnter()
    {
        // OnPostEnter hides the ch6 actors, opens the roots barrier, removes its obstacle and
        // starts the "common" music.
        Script.actor.actorTeleport("graabak_npc", "graabak_pin_point");

        Script.actor.enableActor(false, "ch6_crucible");
        Script.actor.enableActor(false, "ch6_crucible_dummy");
        Script.actor.enableActor(false, "ch6_krenze");
        ScriptShadows.disable_actor("graabak");
        ScriptShadows.disable_interaction("ch3_r_barrierrock");
        ScriptShadows.hide_object("ch3_r_barrierrock");
        ScriptShadows.remove_obstacle("ch3_r_barrierrock_kolizia");
        Script.playHelperAnimation("bf_roots_2_helper", "open");

        Script.fx.spawnFX("fx_vines_appear_spawner", "boss", false);

        MusicPlayer.Play("common");

		if(!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit", false);
			ScriptShadows.enable_playerswitch(false);
		}

        ScriptShadows.enable_playerswitch(false);

        // Portal helper state 2 enables the Eagle Pass travelpoint and spawns its portal effect;
        // any other value hides the travelpoint.
        if (Script.quest.getQuestHelperState("ch3_graabak_portal") == 2)
        {
            Script.actor.enableObjects(true, "ch3_tr_travelpoint_ealgepass");
            Script.fx.spawnFX("fx_kya_portal_spawner", "kya_portal_spawn_point", "fx_kya_portal", false);
        }
        else
        {
            Script.actor.enableObjects(false, "ch3_tr_travelpoint_ealgepass");
        }

        // In chapter 6 the graabak actor, if it is an AIController, gets bonusLevel 15 and a full
        // heal.
        if (Script.quest.getQuestHelperState("currentchapter") == 6)
        {
            var lucy = Script.actor.getActor("graabak") as AIController;
            if (lucy)
            {
                lucy.bonusLevel = 15;
                lucy.FullHeal();
            }
        }
    }

	public override void MapEnd()
	{
		// Re-enables the player switching that entry and OnPlayersReady disabled.
		base.MapEnd();

        ScriptShadows.enable_playerswitch(true);
    }
}
