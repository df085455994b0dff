/*
 * Turns the player's first entry here, before quest main3_1 reaches state 2, into a chapter intro:
 * input, music and reverb pause, then a subtitled video plays once the fake loading screen stops
 * fading. VideoFinish runs when the video ends, is skipped or has no player. It restores audio,
 * GUI and input, sets main3_1 to 2, blocks the Taymuria gate, locks both travel points, hides Kiri
 * and switches the character. With main3_1 at 2, later entries take only the switching branches.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ch3_bc_zaarentrance : Trigger
{
	/// <summary>
	/// This flag stops the intro from starting twice while this trigger lives, and the quest check
	/// covers later map loads.
	/// </summary>
	private bool m_entered;
    private SubtitleVideoPlayer m_videoPlayer;

    public void OnTriggerEnter(Collider col)
    {
        // On any later entry by the player the branches below switch the active character.
        if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestState("main3_1") < 2)
        {
            m_entered = true;
            Script.quest.setQuestHelperState("currentchapter", 3);
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();

            // The music pause, disabled reverb and video mixer snapshot are undone only in
            // VideoFinish, so every path has to end there.
            MusicPlayer.Pause(0.5f);
            Game.Instance.EnableReverbZones(false);

            AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f);

            Game.DoCoroutine(WhaitWhileFadingFakeLoadingStartVideo());
        }
        else if (IsPlayerTag(col) && Game.Instance.IsPlayerEnabled("zaar_meta") && Game.player.uniqueName != "devourer_meta")
        {
            Game.Instance.SwitchPlayer("zaar_meta", false, false, true, false);
            ScriptShadows.enable_controls();
        }
        else if (IsPlayerTag(col))
        {
            Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
            ScriptShadows.enable_controls();
        }
    }

    /// <summary>
    /// Polls once per frame until GuiFakeLoading stops fading, then starts the video.
    /// </summary>
    IEnumerator WhaitWhileFadingFakeLoadingStartVideo()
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

        // Without a video player, GUI and input are left untouched and the sequence jumps straight
        // to VideoFinish, so the quest still advances.
        if (m_videoPlayer != null)
        {
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.HideGuiCutscene();
            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            // Skip and natural end both route to VideoFinish, which detaches these listeners
            // again.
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
        // WaitForSecondsRealtime counts unscaled time, so this delay passes even when the time
        // scale is zero.
        yield return new WaitForSecondsRealtime(0.7f);

        m_videoPlayer.Play("travel_taymuria", null);
    }


    public void VideoFinish()
    {
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            // The onFinish listeners and this trigger's onSkip listener are removed here.
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
        }

        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);

        Script.quest.setQuestState("main3_1", 2);
        Script.quest.setQuestActive("main3_1", true);
        ScriptShadows.create_obstacle("ch3_bc_taymuriagate_kolizia");
        Script.obj.makeInteractable("ch3_bc_travelpoint_twilds", false);
        Script.obj.makeInteractable("ch3_bc_travelpoint_bsp", false);
        ScriptShadows.disable_actor("ch3_bc_kiri");
        // This uses the same rule as the entry switch: Zaar when enabled and the current character
        // is not devourer_meta, otherwise devourer_meta.
        if (Game.Instance.IsPlayerEnabled("zaar_meta") && Game.player.uniqueName != "devourer_meta")
        {
            Game.Instance.SwitchPlayer("zaar_meta", false, false, true, false);
            ScriptShadows.enable_controls();

        }
        else
        {
            Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
            ScriptShadows.enable_controls();
        }

    }
}
