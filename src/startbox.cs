/*
 * Trigger that runs the chapter start sequence once, when ht_cutscenestart_done_2 is 1. On entry
 * it sets chapter state, swaps gate obstacles and locks controls. A coroutine then waits for the
 * fake loading fade before StartVideo plays travel_outlands. VideoFinish runs on skip, on finish,
 * or straight away when no video player exists; it restores audio and starts Custcene, which
 * stages the collapse and ends in the Krenze dialogue. StartVideo sets m_videoPlayer and
 * VideoFinish reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class startbox : Trigger
{
	/// <summary>
	/// Set only by StartVideo; it stays null when the GUI has no video instance, and VideoFinish
	/// then skips its video cleanup.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	public void OnTriggerEnter(Collider col)
	{
		if (Script.quest.getQuestHelperState("ht_cutscenestart_done_2") == 1)
		{
			Script.quest.setQuestHelperState("main2", 2);
			Script.quest.setQuestHelperState("currentchapter", 2);
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_GREAT_ESCAPE, NetworkManager.EventValueOp.Add);
			Script.quest.setQuestHelperState("dialogue_arashad_intro", 1);
			ScriptShadows.create_obstacle("southgate_kolizia");
			ScriptShadows.remove_obstacle("arena_kolizia");
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			// Moving the gate state to 2 here stops a second entry from replaying the sequence;
			// Custcene sets it to 2 again at the end.
			Script.quest.setQuestHelperState("ht_cutscenestart_done_2", 2);
			Game.DoCoroutine(WaitWhileFadingFakeLoadingStartVideo());
		}
	}

	/// <summary>
	/// Checks once per frame until GuiFakeLoading stops fading, so the video starts only after the
	/// fade ends.
	/// </summary>
	private IEnumerator WaitWhileFadingFakeLoadingStartVideo()
	{
		GuiFakeLoading fakeLoading = GuiFakeLoading.Instance;
		while (fakeLoading.isFading)
		{
			yield return null;
		}
		StartVideo();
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
			m_videoPlayer.gameObject.SetActive(true);
			m_videoPlayer.Initialized();
			// The fade callback is cleared on both paths, whether or not a video plays.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			// Skip and natural end both route to VideoFinish, the one exit from the video stage.
			m_videoPlayer.onSkip.AddListener(VideoFinish);
			m_videoPlayer.onFinish.AddListener(VideoFinish);
			MusicPlayer.Pause(0.5f);
			Game.Instance.EnableReverbZones(false);
			AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f, -80f);
			m_videoPlayer.Play("travel_outlands", null);
		}
		else
		{
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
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
			// The onFinish listeners and the onSkip listener are removed here.
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveListener(VideoFinish);
		}
		// This audio restore runs on both paths and reverses the music pause, reverb and video
		// snapshot set in StartVideo.
		AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
		MusicPlayer.Resume(0.5f);
		AudioManager.Restore(0.5f);
		Game.Instance.EnableReverbZones(true);
		Game.DoCoroutine(Custcene());
	}

	/// <summary>
	/// The waits add up to 8.4 s (0.2 + 1 + 0.5 + 0.5 + 3.5 + 1.2 + 1.5) before the quest finish,
	/// the 500 experience and the Krenze dialogue. The player walks toward ch2_nc_csstart_helper
	/// and, after the fade to black, is teleported onto it, so the end position does not depend on
	/// the walk finishing.
	/// </summary>
	public IEnumerator Custcene()
	{
		ScriptShadows.switch_to_main_char();
		Game.player.Revive(true);
		// Menus stay blocked from here until just before the dialogue starts.
		GuiMain.Instance.disableMenuOpening = true;
		GuiFaderController.Instance.FadeInImmediately();
		yield return new WaitForSeconds(0.2f);
		Script.gui.enableGui(false);
		Script.camera.cameraFollowRaw("escape_cam_helper", 1f, 8f, 1f, -45f);
		yield return new WaitForSeconds(1f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.5f, 0.5f);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFX("fx_nomad_cacophony_spawner", "oca_travelpoint_crypts_flag", false);
		Script.fx.spawnFX("fx_nomad_collapse_dust_spawner", "collapse_fx_helper", false);
		Script.actor.movePlayerTo("ch2_nc_csstart_helper", null, false, true);
		yield return new WaitForSeconds(0.5f);
		Script.camera.shake(10f, 3f);
		yield return new WaitForSeconds(3.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f);
		yield return new WaitForSeconds(1.2f);
		Script.gui.enableGui(true);
		Script.actor.actorTeleport(Game.player, "ch2_nc_csstart_helper");
		Script.camera.cameraFollowPlayerInstantly();
		ScriptShadows.enable_actor("ch1_h_krenze");
		ScriptShadows.look_at_player("ch1_h_krenze");
		ScriptShadows.player_look_at("ch1_h_krenze");
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f);
		yield return new WaitForSeconds(1.5f);
		Script.quest.setQuestFinished("main1_7", 20);
		ScriptShadows.add_exp(500uL);
		Script.quest.setQuestHelperState("ht_cutscenestart_done_2", 2);
		GuiMain.Instance.disableMenuOpening = false;
		ScriptShadows.start_dialogue("dialogue_krenze_start2", true);
	}

	/// <summary>
	/// On entering the dreamworld with ch2soulravenbark at 2, the state moves to 3 at once, so the
	/// delayed bark is scheduled only once even if the world changes again within that second.
	/// </summary>
	public override void OnWorldChange(WorldType worldType)
	{
		if (worldType == WorldType.DREAMWORLD && Script.quest.getQuestHelperState("ch2soulravenbark") == 2)
		{
			Script.CallWithDelay(1f, Bark02hhh1);
			Script.quest.setQuestHelperState("ch2soulravenbark", 3);
		}
	}

	public static void Bark02hhh1()
	{
		ScriptShadows.add_player_popup("#4628", 2f, VoiceoverManager.Priority.High, null, true);
	}

	public static void Bark02hhh()
	{
		ScriptShadows.add_player_popup("#4629", 2f, VoiceoverManager.Priority.High, null, true);
	}
}
