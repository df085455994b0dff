/*
 * Plays an arrival video once when the player first enters, then hands off to quest progress and a
 * dialogue. Entry locks controls and cutscene skip, pauses music, disables reverb zones and moves
 * audio to the "video" snapshot. A coroutine waits for the fake loading screen to stop fading
 * before the video starts. VideoFinish runs when the video ends or is skipped, or straight away if
 * there is no video player. It restores GUI, input and audio, updates the quests, grants
 * experience, creates an obstacle and starts the dialogue.
 */
using System.Collections;
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_startbox : Trigger
{
	/// <summary>
	/// Set on the first player entry so the video sequence starts only once.
	/// </summary>
	private bool m_entered = false;
	/// <summary>
	/// Stays null if no video instance exists, which sends StartVideo to its fallback branch.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		if (IsPlayerTag( col ) && !m_entered )
		{
			m_entered = true;
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();

			MusicPlayer.Pause( 0.5f );
			Game.Instance.EnableReverbZones( false );
			// Audio moves to the "video" snapshot almost instantly (0.01 s); VideoFinish moves it
			// back to "main" over 0.5 seconds.
			AudioManager.TransitionToAudioMixerSnapshot( "video", 0.01f, -80.0f );

			Game.DoCoroutine( WhaitWhileFadingFakeLoadingStartVideo() );
		}
	}

	////////////////////////////////////////////////////////////////////
	private IEnumerator WhaitWhileFadingFakeLoadingStartVideo()
	{
		GuiFakeLoading fakeLoading = GuiFakeLoading.Instance;
		// wait until gui loading is not faded
		while ( fakeLoading.isFading ) yield return null;
		StartVideo();
	}

	////////////////////////////////////////////////////////////////////
	private void StartVideo()
	{
		if ( GuiResources.Instance.videoInstance )
			m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();

		if ( m_videoPlayer != null )
		{
			// Menus and player input are blocked and the cutscene GUI hidden while the video
			// plays; VideoFinish reverses each of these.
			GuiMain.Instance.disableMenuOpening = true;
			Game.player.SetIgnoreInput( true );
			GuiMain.Instance.HideGuiCutscene();
			m_videoPlayer.skippable = true;
			m_videoPlayer.gameObject.SetActive( true );
			m_videoPlayer.Initialized();
			// The fake loading fade callback is cleared on both branches.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			// Skip and finish share one handler, so either way the same cleanup and quest updates
			// run.
			m_videoPlayer.onSkip.AddListener( VideoFinish );
			m_videoPlayer.onFinish.AddListener( VideoFinish );
			Game.DoCoroutine( PlayVideo() );
		}
		else
		{
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
		}
	}

	////////////////////////////////////////////////////////////////////
	public IEnumerator PlayVideo() {
		// Real-time wait, so the 0.7 second delay is not affected by the game's time scale.
		yield return new WaitForSecondsRealtime( 0.7f);
		m_videoPlayer.Play( "travel_duratyr" );
	}

	////////////////////////////////////////////////////////////////////
	public void VideoFinish()
	{
		// Without a video player only the GUI and input steps are skipped; the audio restore and
		// quest progress below always run.
		if ( m_videoPlayer != null )
		{
			m_videoPlayer.gameObject.SetActive( false );
			Game.player.SetIgnoreInput( false );
			GuiMain.Instance.ShowGuiCutscene();
			GuiMain.Instance.disableMenuOpening = false;
			// Both skip and finish call this method, so the finish listeners and the skip
			// listener are removed here.
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveListener( VideoFinish );
		}
		AudioManager.TransitionToAudioMixerSnapshot( "main", 0.5f, -80.0f );
		MusicPlayer.Resume( 0.5f );
		AudioManager.Restore( 0.5f );
		Game.Instance.EnableReverbZones( true );

		// Quest changes, experience and the new obstacle are applied in both the skip and finish
		// paths.
		Script.quest.setQuestFinished( "main3_5", 3 );
		ScriptShadows.add_exp( 5000 );
		Script.quest.setQuestHelperState( "ch3langdakaway", 2 );
		ScriptShadows.create_obstacle( "ch2_dur_balefire_kolizia" );



		ScriptShadows.start_dialogue( "dialogue_zaar_duratyr_start", true );
	}

	////////////////////////////////////////////////////////////////////
	public static void Dialogue()
	{
		ScriptShadows.start_dialogue( "dialogue_zaar_duratyr_start", true );
	}

}
