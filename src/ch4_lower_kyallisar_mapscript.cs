/*
 * Sets up this map on entry. Start reveals the map and marks the cenotaph, then either runs the
 * entry setup at once or defers it until a one-time travel video has played or been skipped.
 * OnEnter and OnPostEnter set the travel helper state, enable or disable actors, interactions and
 * particles from quest states, and may start a chain of drinking barks with a drunken post-effect.
 * When the player spawns at the elevator flag, DownElevatorFromKya starts a lift ride. Update
 * drives that ride frame by frame until animationLength passes, then hands control back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

using LorvoZa.ImageEffects;

public class ch4_lower_kyallisar_mapscript : MapScript
{
    /// <summary>
    /// Set by DownElevatorFromKya and cleared by Update when the ride ends; while it is false,
    /// Update does nothing.
    /// </summary>
    private bool _moving = false;
    public float animationLength = 5.0f;
    public float rotationSpeed = 2.0f;
    private float _timer = 0.0f;
    private UnityEngine.Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4;
    private UnityEngine.Transform _playerAttach;

    private SubtitleVideoPlayer m_videoPlayer;
    /// <summary>
    /// Peak value written to PostFX.drunkenStrength; both fade coroutines scale between 0 and this
    /// value.
    /// </summary>
    const float DRUNKEN_FX_STRENGTH = 5f;

    public void Update()
    {
        if (_moving)
        {
            if (_timer < animationLength)
            {
                _timer += UnityEngine.Time.deltaTime;
                // Only Y follows the lift helper, so the player descends with it while X and Z
                // stay as they are.
                Game.player.transform.position = new UnityEngine.Vector3(Game.player.transform.position.x, _playerAttach.position.y, Game.player.transform.position.z);
                // Rotate takes degrees about the local up axis. At rotationSpeed 2 over the
                // default 5 seconds, each scrub turns about 10 degrees.
                _scrub_1.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_2.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_3.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_4.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
            }
            else
            {
                Script.fx.spawnFX("elevator_end_fx_spawner", "lower_kya_elevator_helper", "elevator_end");
                _moving = false;
                // The agent was disabled in DownElevatorFromKya. It is re-enabled here together
                // with actor switching and controls once the ride is over.
                Game.player.agent.enabled = true;

                Game.canSwitchActors = true;
                ScriptShadows.enable_controls();
            }
        }
    }

    public override void Start()
    {
        base.Start();

		Script.RevealMap ();
		
		// Entering this map leaves cenotaph_kyallisar at 2, and OnPostEnter reads that state when
		// choosing the cenotaph particle.
		if( Script.quest.getQuestHelperState( "cenotaph_kyallisar" ) != 2 )
		{
			Script.quest.setQuestHelperState("cenotaph_kyallisar", 2);
		}
        
        // A helper state of 1 means the travel video is due, and setting it to 2 makes it play
        // only once. StartVideo is removed before it is added, so a second Start cannot subscribe
        // it twice.
        if (Script.quest.getQuestHelperState("ch4_low_kya_travelog_played") == 1)
        {
            Script.quest.setQuestHelperState("ch4_low_kya_travelog_played", 2);
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= StartVideo;
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += StartVideo;
        }
        else
        {
            // With no video due, the entry setup runs at once; otherwise VideoFinish runs it.
            OnEnter();
            OnPostEnter();
        }
    }

    private void StartVideo()
    {
        // If there is no video object, m_videoPlayer stays null and the else branch below goes
        // straight to VideoFinish.
        if (GuiResources.Instance.videoInstance)
        {
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }
            
        if (m_videoPlayer != null)
        {
            // Menus, player input and the cutscene GUI are blocked while the video plays;
            // VideoFinish undoes each of these.
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.HideGuiCutscene();

            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();
            // Clearing the whole event, not only this handler, stops a later fade from starting
            // the video again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            m_videoPlayer.onSkip.AddListener(VideoFinish);
            // Skip and finish both end in VideoFinish, which removes both listeners there.
            m_videoPlayer.onFinish.AddListener(VideoFinish);

            // Paused here and resumed in VideoFinish with the same 0.5 value.
            MusicPlayer.Pause(0.5f);

            m_videoPlayer.Play("travel_kyallisar");
        }
        else
        {
            // Without a video player the event is still cleared, and the entry setup runs at once
            // through VideoFinish.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            VideoFinish();
        }
    }

    public void VideoFinish()
    {
        // Video state is undone only when a video was set up. The music, audio, reverb and entry
        // steps below run on both paths.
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
        // The deferred path for the entry setup that Start runs directly when no video is due.
        OnEnter();
        OnPostEnter();
    }

    public override void OnSaveDataLoaded()
    {
        base.OnSaveDataLoaded();
        // State 2 is the value ch4_winchman sets after its dialogue. Loading such a save teleports
        // the player to the load flag and plays the lift's instant_down animation.
        if (Script.quest.getQuestHelperState("ch4_winchman_dialogue") == 2)
        {
            Script.actor.actorTeleport(Game.player, "ch4_lk_travelpoint_kyallisar_flag_load");
            Script.playHelperAnimation("kya_lift", "instant_down");
        }
    }

    public override void OnPlayersReady()
    {
        base.OnPlayersReady();

        // Only a spawn at this flag starts the downward ride; other spawn points skip it.
        if (Game.NextPlayerSpawnPoint == "ch4_lk_travelpoint_kyallisar_flag")
        {
            DownElevatorFromKya();
        }
    }

    /// <summary>
    /// Sets up the same ride as ch4_lk_travelpoint_kyallisar but plays the lift's down animation,
    /// and controls stay locked until Update ends the ride. The transforms are cached before
    /// _moving is set because Update reads them on the next frame.
    /// </summary>
    private void DownElevatorFromKya()
    {
        ScriptShadows.disable_controls();

        _scrub_1 = Script.getHelper("elevator_scrub_1").transform;
        _scrub_2 = Script.getHelper("elevator_scrub_2").transform;
        _scrub_3 = Script.getHelper("elevator_scrub_3").transform;
        _scrub_4 = Script.getHelper("elevator_scrub_4").transform;
        _playerAttach = Script.getHelper("lower_kya_elevator_helper").transform;

        Game.player.agent.enabled = false;

        Script.playHelperAnimation("kya_lift", "down");

        _moving = true;
        _timer = 0.0f;
        Script.fx.spawnFX("elevator_start_fx_spawner", "lower_kya_elevator_helper", "elevator_start");
        Script.fx.spawnFX("elevator_loop_fx_spawner", "lower_kya_elevator_helper", "elevator_loop", true);
    }

    public void OnEnter()
    {
        ScriptShadows.map_entering("#2558");

        // The same value the travel points write before loading a level.
        Script.quest.setQuestHelperState("travel_check", 10);

        // When ch4zaar is 1, zaar_meta is removed here. OnPostEnter runs next and re-enables it
        // when ch4_in_greyclaw_house is 2, so that state overrides this one.
        if (Script.quest.getQuestHelperState("ch4zaar") == 1)
        {
            ScriptShadows.disable_map_player("zaar_meta");
        }
    }

    public void OnPostEnter()
    {
        if (Script.quest.getQuestHelperState("ch4_in_greyclaw_house") == 2)
        {
            ScriptShadows.enable_map_player("zaar_meta");
        }

        // Each if/else below makes the listed actors or interactions match the current quest
        // state, so entering the map after a state change shows or hides them to fit.
        if (Script.quest.getQuestHelperState("ch4minesopen") == 1)
        {
            ScriptShadows.enable_actor("greyclaw1");
            ScriptShadows.enable_actor("greyclaw2");
            ScriptShadows.enable_actor("greyclaw3");
            ScriptShadows.enable_actor("greyclaw4");
            ScriptShadows.enable_actor("greyclaw5");
            ScriptShadows.enable_actor("ch4_tennok");
        }
        else
        {
            ScriptShadows.disable_actor("greyclaw1");
            ScriptShadows.disable_actor("greyclaw2");
            ScriptShadows.disable_actor("greyclaw3");
            ScriptShadows.disable_actor("greyclaw4");
            ScriptShadows.disable_actor("greyclaw5");
            ScriptShadows.disable_actor("ch4_tennok");
        }

        if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
        {
            ScriptShadows.enable_actor("ch4_o_saleen");
        }
        else
        {
            ScriptShadows.disable_actor("ch4_o_saleen");
        }

        // The elevator travel point can be used only once main4_4 reaches state 3 or higher.
        if (Script.quest.getQuestState("main4_4") >= 3)
        {
            ScriptShadows.enable_interaction("ch4_lk_travelpoint_kyallisar");
        }
        else
        {
            ScriptShadows.disable_interaction("ch4_lk_travelpoint_kyallisar");
        }

        // Moving the state from 2 to 3 limits the drinking barks and the post-effect to a single
        // entry. The bark chain starts 2.5 seconds later, while the effect fades in over 0.5
        // seconds.
        if( Script.quest.getQuestHelperState("ch4drinkdialog") == 2 )
        {
            Script.quest.setQuestHelperState("ch4drinkdialog", 3 );

            ScriptShadows.wait( 2.5f, "ch4_lower_kyallisar_mapscript", "DrinkinBark01" );
            Game.DoCoroutine( FadeInDrunkenPostEffect( 0.5f ) );
        }

        // The cenotaph-opened particle runs only in the dream world and only when
        // cenotaph_kyallisar is above 1. Start sets that state to 2 before either caller of this
        // method is reached.
        bool is_world = ScriptShadows.is_dreamworld();
        if (is_world)
        {
            if (Script.quest.getQuestHelperState("cenotaph_kyallisar") > 1)
            {
                ScriptShadows.start_particle("658 PN_cenotaph_opened");
            }
            else
            {
                ScriptShadows.stop_particle("658 PN_cenotaph_opened");
            }
        }
        else
        {
            ScriptShadows.stop_particle("658 PN_cenotaph_opened");
        }

        // The cenotaph-use particle is stopped on every entry, in either world.
        ScriptShadows.stop_particle("659 PN_cenotaph_use");

    }


    // BARKS
    public static void DrinkinBark01()
    {
        // First bark of the chain, run by name through ScriptShadows.wait. It checks Kalig, eria
        // and archer in that order and shows a popup for the first one enabled. It then waits for
        // the value add_player_popup returns before running DrinkinBark02. If none of them is
        // enabled, the chain ends here and the drunken effect fades out after a 5-second delay.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
			ScriptShadows.wait( ScriptShadows.add_player_popup( "#11715", 2f, VoiceoverManager.Priority.High ), "ch4_lower_kyallisar_mapscript", "DrinkinBark02" );
        }
        else if (ScriptShadows.is_enabled_player("eria"))
        {
			ScriptShadows.wait( ScriptShadows.add_player_popup( "#11716", 2f, VoiceoverManager.Priority.High ), "ch4_lower_kyallisar_mapscript", "DrinkinBark02" );
        }
        else if (ScriptShadows.is_enabled_player("archer"))
        {
			ScriptShadows.wait( ScriptShadows.add_player_popup( "#11717", 2f, VoiceoverManager.Priority.High ), "ch4_lower_kyallisar_mapscript", "DrinkinBark02" );
        }
        else
        {
            Game.DoCoroutine( FadeOutDrunkenPostEffect( 5.0f, 5.0f ) );
        }
    }

    public static void DrinkinBark02()
    {
        // Again uses the popup's returned value as the wait before the final bark.
        ScriptShadows.wait( ScriptShadows.add_player_popup( "#11718", 2f, VoiceoverManager.Priority.High ), "ch4_lower_kyallisar_mapscript", "DrinkinBark03" );
    }

    public static void DrinkinBark03()
    {
        ScriptShadows.add_player_popup( "#11719", 3f, VoiceoverManager.Priority.High );
        // The chain ends here: 5 seconds of delay, then 5 seconds fading down to zero.
        Game.DoCoroutine( FadeOutDrunkenPostEffect( 5.0f, 5.0f ) );
    }

    /// <summary>
    /// Raises PostFX.drunkenStrength linearly from 0 to DRUNKEN_FX_STRENGTH. With duration 0.5, at
    /// t = 0.25 it is 5 * 0.5 = 2.5.
    /// </summary>
    IEnumerator FadeInDrunkenPostEffect( float duration )
    {
        float t = 0f;

        while( t < duration )
        {
            t += Time.deltaTime;
            PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH * ( t / duration );            
            yield return new WaitForEndOfFrame();
        }

        // The last frame can push t past duration and the value above 5, so the exact peak is
        // written after the loop.
        PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH;
    }

    /// <summary>
    /// Static so the static bark methods can start it. After delay seconds it lowers the strength
    /// linearly to 0; with duration 5, at t = 2 it is 5 * (1 - 0.4) = 3.
    /// </summary>
    static IEnumerator FadeOutDrunkenPostEffect( float delay, float duration )
    {
        yield return new WaitForSeconds( delay );

        float t = 0f;

        while( t < duration )
        {
            t += Time.deltaTime;
            PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH * ( 1.0f - ( t / duration ) );
            yield return new WaitForEndOfFrame();
        }

        // The last frame can overshoot t and leave a small negative value, so exactly zero is
        // written at the end.
        PostFX.drunkenStrength = 0.0f;
    }
}
