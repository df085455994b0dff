/*
 * Runs the opening sequence. Entering the trigger with awakening at state 1 mutes audio and GUI,
 * resets the party to the spirit character and fades out; the fake-loading fade then calls
 * StartVideo, which plays a travel video if a video player exists. VideoFinish restores input, GUI
 * and audio. Start02 then stages the ritual scene, DevourerSpawn follows after 3 seconds, and
 * Cutscene14 follows 2.5 seconds later to return controls and start dialogue. Start02 and
 * Cutscene14 act only while startcutscene_done is at 1.
 */
using UnityEngine;

public class dd_cutscenebox : Trigger
{
	/// <summary>
	/// This is found on the GUI video instance in StartVideo. It stays null if there is none, and
	/// VideoFinish then skips the video cleanup.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	public dd_cutscenebox()
	{
	}

	public override void Start()
	{
		base.Start();
		ScriptShadows.stop_particle("468 OUTLAW_JozkovaAura");
		ScriptShadows.stop_particle("469 OUTLAW_Blink01");
		ScriptShadows.stop_particle("470 OUTLAW_JozkovaAura");
		ScriptShadows.stop_particle("471 OUTLAW_Blink01");
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player" || Script.quest.getQuestHelperState("awakening") != 1)
		{
			return;
		}
		MusicPlayer.Pause(0.001f);
		Game.Instance.EnableReverbZones(enable: false);
		AudioManager.TransitionToAudioMixerSnapshot("video", 0.001f);
		Script.gui.enableGui(enable: false);
		// Moving awakening to 2 here keeps a second entry from rerunning the sequence.
		Script.quest.setQuestHelperState("awakening", 2);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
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
		Script.quest.setQuestHelperState("currentchapter", 1);
		Game.player.FadeOut(0.1f, null);
		// Removing before adding keeps StartVideo from being subscribed twice.
		GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= StartVideo;
		GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += StartVideo;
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
			m_videoPlayer.skippable = true;
			m_videoPlayer.gameObject.SetActive(value: true);
			m_videoPlayer.Initialized();
			// The handler is cleared before play so that a later fade does not call StartVideo
			// again.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			m_videoPlayer.onSkip.AddListener(VideoFinish);
			m_videoPlayer.onFinish.AddListener(VideoFinish);
			m_videoPlayer.Play("travel_catacombs", null);
		}
		else
		{
			// With no video player, the handler is still cleared and the sequence goes straight on
			// to the finish steps.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
		}
	}

	/// <summary>
	/// Skip and finish both land here; both listeners are removed.
	/// </summary>
	public void VideoFinish()
	{
		if (m_videoPlayer != null)
		{
			m_videoPlayer.gameObject.SetActive(value: false);
			Game.player.SetIgnoreInput(false);
			GuiMain.Instance.ShowGuiCutscene();
			GuiMain.Instance.disableMenuOpening = false;
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveListener(VideoFinish);
		}
		MusicPlayer.Resume(0.5f);
		AudioManager.Restore(0.5f);
		Game.Instance.EnableReverbZones(enable: true);
		// Start02 runs whether or not a video played, so the ritual scene follows in both paths.
		Start02();
	}

	public static void Start02()
	{
		if (Script.quest.getQuestHelperState("startcutscene_done") == 1)
		{
			ScriptShadows.clear_inventory("spirit");
			ScriptShadows.enable_dreamswitch(enable: true);
			ScriptShadows.disable_controls();
			Script.fx.enableFX(enable: true, "OUTLAW_JozkovaAura");
			ScriptShadows.teleport_to("ch1_st_krenze", "dd_cutscene_boxinviskrenze");
			ScriptShadows.look_at_player("ch1_st_krenze");
			ScriptShadows.player_look_at("ch1_st_krenze");
			Script.actor.setTrigger("ch1_st_krenze", "BackStand");
			// DevourerSpawn fires 3 seconds later and schedules Cutscene14 2.5 seconds after that,
			// so controls return about 5.5 seconds after Start02.
			Script.CallWithDelay(3f, DevourerSpawn);
			Script.fx.spawnFXOnActor("hooded_man_spawn", "ch1_st_krenze");
			Script.fx.spawnFXOnActor("fx_hooded_man_ritual", "ch1_st_krenze");
		}
	}

	public static void DevourerSpawn()
	{
		Script.actor.resetTrigger("ch1_st_krenze", "BackStand");
		Game.player.FadeIn(2f, null);
		Script.fx.spawnFX("fx_devourer_summon_alt_spawner", "start_flag");
		Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", Game.player.uniqueName);
		Script.CallWithDelay(2.5f, Cutscene14);
	}

	public static void Cutscene14()
	{
		if (Script.quest.getQuestHelperState("startcutscene_done") == 1)
		{
			// Setting the state to 2 makes this a one-time step; a repeat call finds 2 and does
			// nothing.
			Script.quest.setQuestHelperState("startcutscene_done", 2);
			ScriptShadows.enable_controls();
			ScriptShadows.enable_cutscene_skip();
			GuiMain.Instance.disableMenuOpening = false;
			ScriptShadows.enable_save();
			Script.gui.enableGui(enable: true);
			ScriptShadows.start_dialogue("dialogue_krenze_start");
		}
	}
}
