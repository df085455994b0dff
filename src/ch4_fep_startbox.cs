/*
 * Starts chapter four when the player first enters the trigger. It raises the chapter counter.
 * Unless the build is a sales or GDC demo, or main4_1 has reached state 2, it then locks input,
 * moves audio to the video mixer snapshot, teleports the player and waits for the fake loading
 * fade. The intro video plays, and StartVideo, PlayVideo and VideoFinish share m_videoPlayer.
 * Skipping the video, finishing it or having no video player all lead to VideoFinish, which
 * restores audio and starts Arrival, a portal walk-in that ends in the opening dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_fep_startbox : Trigger {
    private bool m_entered = false;

    private SubtitleVideoPlayer m_videoPlayer;

    /// <summary>
    /// On trigger event activates the next part of the chapter with a fadeout 
    /// </summary>
    public new void OnTriggerEnter(Collider col) {
        if (IsPlayerTag(col) && m_entered == false) {
            // The chapter counter only ever rises here, so entering this area during a later
            // chapter leaves it unchanged.
            if (Script.quest.getQuestHelperState("currentchapter") < 4) {
                Script.quest.setQuestHelperState("currentchapter", 4);
            }
            // Demo builds return before m_entered is set, so every entry in such a build only
            // repeats the counter check.
            if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD) {
                return;
            }

            if (Script.quest.getQuestState("main4_1") < 2) {
                Script.actor.stopPlayer();
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                
                MusicPlayer.Pause(0.5f);
                Game.Instance.EnableReverbZones(false);
                
                AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80);

                // Set only in this branch; once main4_1 is at 2 or more the trigger never latches,
                // and entries do nothing beyond the counter check.
                m_entered = true;
                Script.actor.makeHostile("carissa_enemy", false);
                Script.actor.actorTeleport(Game.player, "ch4_fep_graabak_flag");
                Game.DoCoroutine(WhaitWhileFadingFakeLoadingStartVideo());

            }
        }
    }

    private IEnumerator WhaitWhileFadingFakeLoadingStartVideo()
    {
        GuiFakeLoading fakeLoading = GuiFakeLoading.Instance;
        // Polls once per frame until the fade ends, so the video starts only after the fade has
        // finished.
        while (fakeLoading.isFading)
        {
            yield return null;
        }

        StartVideo();
    }

    private void StartVideo()
    {
        if (GuiResources.Instance.videoInstance) {
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }

        if(m_videoPlayer != null ) {
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.HideGuiCutscene();

            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            // Both skip and a normal end route to VideoFinish. VideoFinish removes all listeners
            // on its first call, so a finish event after a skip does not run it a second time.
            m_videoPlayer.onSkip.AddListener(VideoFinish);
            m_videoPlayer.onFinish.AddListener(VideoFinish);

            Game.DoCoroutine(PlayVideo());
        } else {
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            // Without a video player no video plays, but VideoFinish still restores audio and runs
            // Arrival.
            VideoFinish();
        }
    }

    public IEnumerator PlayVideo() {
        // A realtime wait, so the 0.7 second pause is not stretched or shortened by the game's
        // time scale.
        yield return new WaitForSecondsRealtime(0.7f);
        m_videoPlayer.Play("travel_outrobook1", null);
    }

    public void VideoFinish() {
        if(m_videoPlayer != null ) {
            m_videoPlayer.gameObject.SetActive(false);
            Game.player.SetIgnoreInput(false);
            GuiMain.Instance.ShowGuiCutscene();
            GuiMain.Instance.disableMenuOpening = false;
            m_videoPlayer.onSkip.RemoveAllListeners();
            m_videoPlayer.onFinish.RemoveAllListeners();
        }
        
        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);
        // Each enabled character is switched to in turn, so when several are enabled the final
        // switch is to archer.
        if(ScriptShadows.is_dreamworld()) {
            if(ScriptShadows.is_enabled_player("Kalig")) {
                ScriptShadows.switch_to_player("Kalig", false);
            }
            if(ScriptShadows.is_enabled_player("eria")) {
                ScriptShadows.switch_to_player("eria", false);
            }
            if(ScriptShadows.is_enabled_player("archer")) {
                ScriptShadows.switch_to_player("archer", false);
            }
        }
        Game.DoCoroutine(Arrival());
    }

    /// <summary>
    /// Takes about 3.5 seconds: the portal effect spawns, then 0.5 s, the player walks to the
    /// helper, then 2 s, the portal effect turns off, then 1 s, and finally controls and the menu
    /// return and the opening dialogue begins.
    /// </summary>
    private IEnumerator Arrival() {
        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;
        Script.fx.spawnFX("fx_portal_spawner", "ch4_fep_graabak_portal_helper", "fx_graabak_portal", false);
        yield return new WaitForSeconds(0.5f);
        Script.actor.movePlayerTo("ch4_fep_portal_move_helper", null, true, true);
        yield return new WaitForSeconds(2f);
        Script.fx.enableFX(false, "fx_graabak_portal");
        yield return new WaitForSeconds(1f);
        GuiMain.Instance.disableMenuOpening = false;
        ScriptShadows.enable_controls();
        ScriptShadows.start_dialogue("dialogue_fallen_start", true);
    }
}
