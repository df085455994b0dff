/*
 * Interaction loads the Fallen Eagle Pass level at the graabak flag. StartVideo shows the
 * "travel_thole" video with skip and finish both routed to VideoFinish. VideoFinish restores UI
 * and audio and then loads the same level.
 */
using System.Collections;
using UnityEngine;

public class ch3_tr_travelpoint_ealgepass : ObjectScript
{
    SubtitleVideoPlayer m_videoPlayer;

    bool _fepTravelogIntroPlayed = false;

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        LoadFep();
    }

    private void StartVideo()
    {
        // The video player is looked up fresh on each call; if videoInstance is missing,
        // m_videoPlayer keeps any earlier value.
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

            // Clearing the fade event drops all of its subscribers so the video is not triggered
            // again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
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
    /// <summary>
    /// Current chapter 6 loads "ch6_fallen_eagle_pass_des"; any other chapter loads the ch4 map.
    /// Both use the same arrival flag.
    /// </summary>
    private void LoadFep()
    {
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            ScriptShadows.load_level("ch4_fallen_eagle_pass", "ch4_fep_graabak_flag", true);
        }
        else
        {
            ScriptShadows.load_level("ch6_fallen_eagle_pass_des", "ch4_fep_graabak_flag", true);
        }
    }

    public IEnumerator PlayVideo()
    {
        // Waits 0.7 real-time seconds, independent of time scale, before playing.
        yield return new WaitForSecondsRealtime(0.7f);
        m_videoPlayer.Play("travel_thole");
    }

    public void VideoFinish()
    {
        // UI and listener cleanup only happens when a player existed; the audio restore and level
        // load always run.
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
        }
        // Returns the mixer to the "main" snapshot before resuming music and reverb zones.
        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);
        LoadFep();
    }
}
