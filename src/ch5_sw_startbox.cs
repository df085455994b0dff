/*
 * Plays the travel_sura video the first time the player enters, then runs the ch1_h_krenze arrival
 * scene. Entry waits for the fake-loading fade to finish. StartVideo then locks the menu, input
 * and cutscene GUI and starts the video. VideoFinish runs on skip, on finish or when no video
 * player exists. It releases those locks, restores audio, writes the chapter quest states and
 * starts KrenzeSpawn, which keeps controls and the menu locked until the Krenze dialogue begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_sw_startbox : Trigger
{
    /// <summary>
    /// One-shot guard. It is set before the coroutine starts, so further entries during the fade do
    /// nothing.
    /// </summary>
    private bool _travelogPlayed = false;
    private SubtitleVideoPlayer _videoPlayer = null;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !_travelogPlayed)
        {
            _travelogPlayed = true;

            Game.DoCoroutine(WhaitWhileFadingFakeLoadingStartVideo());
        }
    }

    private IEnumerator WhaitWhileFadingFakeLoadingStartVideo()
    {
        GuiFakeLoading fakeLoading = GuiFakeLoading.Instance;
        // Polled once per frame; the video starts only after isFading turns false.
        while(fakeLoading.isFading == true)
        {
            yield return null;
        }
        
        StartVideo();
    }

    private void StartVideo()
    {
        // If no video instance exists, _videoPlayer stays null and the else branch goes straight
        // to VideoFinish.
        if (GuiResources.Instance.videoInstance)
        {
            _videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }

        if (_videoPlayer != null)
        {
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);

            GuiMain.Instance.HideGuiCutscene();

            _videoPlayer.skippable = true;

            _videoPlayer.gameObject.SetActive(true);
            _videoPlayer.Initialized();

            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

            _videoPlayer.onSkip.AddListener(VideoFinish);
            _videoPlayer.onFinish.AddListener(VideoFinish);

            AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
            MusicPlayer.Pause(0.5f);

            // Started on this component rather than through Game.DoCoroutine, so it runs only
            // while this object is active.
            StartCoroutine(PlayVideo());
        }
        else
        {
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

            VideoFinish();
        }
    }

    public IEnumerator PlayVideo()
    {
        // A real-time wait, unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(1f);
        _videoPlayer.Play("travel_sura");
    }

    /// <summary>
    /// Called by both onSkip and onFinish; both listeners are removed here.
    /// </summary>
    public void VideoFinish()
    { 
        // With no video player, the GUI and input steps are skipped, but music, audio, quest
        // states and the Krenze scene still run.
        if (_videoPlayer != null)
        {
            _videoPlayer.gameObject.SetActive(false);

            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;

            _videoPlayer.onFinish.RemoveAllListeners();
            _videoPlayer.onSkip.RemoveListener(VideoFinish);
        }

        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);

        Script.actor.stopPlayer();
        Script.quest.setQuestFinished("main4_11", 9);
        Script.quest.setQuestHelperState("currentchapter", 5);
        Script.quest.setQuestHelperState("ch5wastesenter", 2);

        // Controls stay disabled until near the end of KrenzeSpawn.
        ScriptShadows.disable_controls();
        Game.DoCoroutine(KrenzeSpawn());
    }

    public IEnumerator KrenzeSpawn()
    {
        // The menu is locked again because VideoFinish has just released it.
        GuiMain.Instance.disableMenuOpening = true;
        yield return new WaitForSeconds(1f);

        ScriptShadows.add_exp(100000);

        float krenzeDelay = Script.showBark(Game.player, 12120, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);

        // The wait uses the bark length that showBark returns, so the dialogue starts that length
        // plus 4.5 s after this coroutine begins.
        yield return new WaitForSeconds(krenzeDelay);

        Script.fx.spawnFXOnActor("fx_krenze_spawn_spawner", "ch1_h_krenze");
        yield return new WaitForSeconds(0.5f);

        Script.actor.enableActor(true, "ch1_h_krenze");
        Script.actor.fadeIn("ch1_h_krenze", 1.5f);
        Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
        yield return new WaitForSeconds(1f);

        Script.fx.spawnFXOnActor("fx_krenze_aura_spawner", "ch1_h_krenze", "fx_krenze_aura", true);

        Script.actor.actorLookatPlayer("ch1_h_krenze");
        Script.actor.playerLookatActor("ch1_h_krenze");

        yield return new WaitForSeconds(1f);

        Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");

        yield return new WaitForSeconds(1f);

        ScriptShadows.enable_controls();

        ScriptShadows.enable_cutscene_skip();

        ScriptShadows.start_dialogue("dialogue_krenze_wastes_start", true);

        GuiMain.Instance.disableMenuOpening = false;
    }
}
