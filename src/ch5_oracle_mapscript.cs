/*
 * Map start hides the Valkarin actors and the portal, except that the portal shows when its helper
 * state is 2. Krenze and the cenotaph travelpoint are shown or hidden by chapter and by the
 * ch6krenzefled state. StartTravelogue pauses music, fades the screen and starts the video 0.7
 * seconds later. VideoFinish runs on finish, on skip, or at once when no player exists; it then
 * restores audio and GUI and starts the Krenze dialogue.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch5_oracle_mapscript : MapScript
{
    /// <summary>
    /// Set in StartVideo; it stays null when no video instance exists, which VideoFinish checks.
    /// </summary>
    private SubtitleVideoPlayer m_videoPlayer;

    public override void Start()
    {
        base.Start();

        Script.actor.enableActor(false, "ch5_valkarin");
        Script.actor.makeHostile("ch5_valkarin", false);
        Script.actor.enableActor(false, "ch5_valkarin_devourer");
        Script.actor.makeHostile("ch5_valkarin_devourer", false);

        MusicPlayer.Play("common");

        // Before chapter 6, for example at currentchapter 5, Krenze and the cenotaph travelpoint
        // are hidden. From chapter 6, Krenze shows unless ch6krenzefled is 2.
        if (Script.quest.getQuestHelperState("currentchapter") < 6)
        {
            Script.actor.enableActor(false, "ch6_krenze");
            Script.obj.makeInteractable("ch6_oracle_travelpoint_cenotaph", false);
            Script.actor.enableActor(false, "ch6_oracle_travelpoint_cenotaph");
        }
        else if (Script.quest.getQuestHelperState("ch6krenzefled") != 2)
        {
			Script.actor.enableActor(true, "ch6_krenze");
			Script.actor.actorTeleport("ch6_krenze", "ch6_krenze_point");
		}
        else
        {
            Script.actor.enableActor(false, "ch6_krenze");
        }

        if (Script.quest.getQuestHelperState("ch5_oracle_portal_opened") == 2)
        {
            Script.actor.enableActor(true, "ch5_oracle_portal");
            Script.fx.spawnFX("fx_portal_spawner", "ch5_oracle_portal_helper");
        }
        else
        {
            Script.actor.enableActor(false, "ch5_oracle_portal");
        }
    }

    public override void StartAfterTravel()
    {
        base.StartAfterTravel();

        ScriptShadows.map_entering("#200863");
    }

    public IEnumerator StartTravelogue()
    {
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        MusicPlayer.Pause();
		Game.Instance.EnableReverbZones(false);

		AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);

		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME);

        yield return new WaitForSeconds(0.7f);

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

			// Cleared on both paths, whether the video plays or is bypassed.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

			// Skip and finish both lead to VideoFinish, which removes these listeners.
			m_videoPlayer.onSkip.AddListener(VideoFinish);
            m_videoPlayer.onFinish.AddListener(VideoFinish);

			Game.DoCoroutine(PlayVideo());
        }
        else
        {
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
        }
    }

    public IEnumerator PlayVideo()
    {
        // A real-time wait, so the delay passes even when Time.timeScale is changed.
        yield return new WaitForSecondsRealtime(0.7f);
        m_videoPlayer.Play("travel_hellgate");
        
    }

    public void VideoFinish()
    {
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            // The onFinish listeners and the onSkip listener are removed, so a later skip does not
            // call VideoFinish again.
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
        }

		// Audio is restored on both paths, including when no video played.
		AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);

		MusicPlayer.Resume();

        AudioManager.Restore(0.5f);
		Game.Instance.EnableReverbZones(true);

        Game.DoCoroutine(Dialogue());
    }

    IEnumerator Dialogue()
    {
		// Krenze and the player are placed before control returns and the dialogue starts.
		Script.actor.actorTeleport("ch6_krenze", "ch6_krenze_point");
		Script.actor.actorTeleport(Game.player, "ch6_player_start_point");

		yield return new WaitForSeconds(1f);
        ScriptShadows.enable_controls();
		Script.dialogue.startDialogue("dialogue_krenze_oracle");
	}
}
