/*
 * Runs a chain of dialogue steps from Start through Main09 to End. Each step is a static method
 * that calls dialogue_init with two keys and registers one answer naming the next method. Main06
 * forks on the helper state of ch3kirihome, and only its Main07 branch sets main4_6. End locks
 * menu and input, fades, and schedules StartVideo, which plays a video when a SubtitleVideoPlayer
 * is found and otherwise goes straight to VideoFinish. The static m_videoPlayer links StartVideo,
 * PlayVideo and VideoFinish, and VideoFinish sets main4_2 on both paths.
 */
using UnityEngine;

public static class dialogue_fallen_barkbox
{
    public static void Start ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11443");
        ScriptShadows.dialogue_add_question("#111", "Start01");
    }

    public static void Start01 ()
    {
        // The first enabled player among Kalig, eria and archer, checked in that order, picks the
        // dialogue_init keys, and the answer to Main01 is added after the chain in every case.
        if (ScriptShadows.is_enabled_player("Kalig")) ScriptShadows.dialogue_init("#100027", "#11444");
        else if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.dialogue_init("#100001", "#11445");
        else if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.dialogue_init("#100022", "#11446");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11447");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11448");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11449");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    public static void Main04 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11450");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }

    public static void Main05 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11451");
        ScriptShadows.dialogue_add_question("#111", "Main05B");
    }

    public static void Main05B ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11452");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    public static void Main06 ()
    {
        ScriptShadows.follow_player();
        // A helper state of exactly 2 goes through Main07 before Main08, while any other value,
        // such as 0 or 3, goes straight to Main08 with a different line key.
        if (Script.quest.getQuestHelperState("ch3kirihome") == 2)
        {
            ScriptShadows.dialogue_init("#100043", "#11453");
            ScriptShadows.dialogue_add_question("#111", "Main07");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#11455");
            ScriptShadows.dialogue_add_question("#111", "Main08");
        }
    }

    public static void Main07 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11454");
        ScriptShadows.dialogue_add_question("#111", "Main08");
        // Only this branch of Main06 sets main4_6, so the other path reaches Main08 without it.
        Script.quest.setQuestState("main4_6", 2);
    }

    public static void Main08 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11456");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }

    public static void Main09 ()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11457");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End ()
    {
        // Closes the dialogue before the cutscene setup. The music pause, the disabled reverb
        // zones and the "video" mixer snapshot are all reversed later in VideoFinish.
        Script.dialogue.endDialogue(true);

        MusicPlayer.Pause(0.5f);
        Game.Instance.EnableReverbZones(false);
        AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);

        // Menu opening and player input are locked before the fade. StartVideo locks them again,
        // and VideoFinish releases them after playback.
        GuiMain.Instance.disableMenuOpening = true;
        Game.player.SetIgnoreInput(true);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 0.5f, null, null);
        // StartVideo runs 0.7 s later through Script.CallWithDelay rather than inside this call.
        Script.CallWithDelay(0.7f, StartVideo);
    }

    private static void StartVideo ()
    {
        // A Unity object tests false when it is null or destroyed. In that case m_videoPlayer
        // keeps its current value, normally null after the last VideoFinish, and the else branch
        // runs.
        if (GuiResources.Instance.videoInstance)
        {
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }

        if (m_videoPlayer != null)
        {
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);

            GuiMain.Instance.HideGuiCutscene();

            // Activation and Initialized come before the listeners and the coroutine, so the
            // player is set up by the time PlayVideo reaches Play.
            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();

            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

            // Skipping and finishing both lead into VideoFinish, which removes these listeners and
            // clears m_videoPlayer.
            m_videoPlayer.onSkip.AddListener(VideoFinish);
            m_videoPlayer.onFinish.AddListener(VideoFinish);
            Game.DoCoroutine(PlayVideo());
        }
        else
        {
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            // Without a player no video is shown, but VideoFinish still restores the audio and
            // sets main4_2.
            VideoFinish();
        }
    }

    public static System.Collections.IEnumerator PlayVideo ()
    {
        // WaitForSecondsRealtime counts unscaled time, so this 0.7 s pause still passes when
        // Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.7f);
        // Reads the shared field, so PlayVideo depends on StartVideo having assigned m_videoPlayer
        // first.
        m_videoPlayer.Play("travel_fallen", null);
    }

    public static void VideoFinish ()
    {
        // The null check lets StartVideo's no-player path call this method as well; on that path
        // only the audio and quest steps below run.
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;

            // The onFinish listeners and the onSkip listener added in StartVideo are removed.
            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onSkip.RemoveListener(VideoFinish);
            // Clearing the field means a later call skips this block.
            m_videoPlayer = null;
        }

        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);

        // These run on both the video path and the no-player path, setting main4_2 to 2 and making
        // it active.
        Script.quest.setQuestState("main4_2", 2);
        Script.quest.setQuestActive("main4_2", true);
    }

    /// <summary>
    /// Set in StartVideo and cleared in VideoFinish.
    /// </summary>
    private static SubtitleVideoPlayer m_videoPlayer = null;
}
