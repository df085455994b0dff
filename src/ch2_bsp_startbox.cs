/*
 * Plays a one-time entry sequence for the Krenze boss area. Entering the trigger while helper
 * state ch2brokenenter is 1 advances it to 2, locks controls and switches audio to the video
 * snapshot. A coroutine then waits for the fake-loading fade before StartVideo runs. The video's
 * skip and finish events, or a missing video player, all lead to VideoFinish, which restores audio
 * and starts the Cutscene coroutine that spawns Krenze, sets the bossfight quest states and opens
 * the dialogue. Spawn and Dialogue reach the same quest and dialogue result without the video or
 * cutscene.
 */
using UnityEngine;
using System.Collections;

public class ch2_bsp_startbox : Trigger
{
	/// <summary>
	/// Fetched from GuiResources each time StartVideo runs. It stays null when no video instance
	/// exists, and VideoFinish then skips the UI and listener cleanup.
	/// </summary>
	private SubtitleVideoPlayer m_videoPlayer;

	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;
		
		// Setting the state to 2 at once makes the sequence run a single time; later entries see 2
		// and do nothing.
		if (Script.quest.getQuestHelperState("ch2brokenenter") == 1)
		{
			Script.actor.stopPlayer();
			Script.quest.setQuestHelperState("ch2brokenenter", 2);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();

			MusicPlayer.Pause(0.5f);
            Game.Instance.EnableReverbZones(false);
            AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f, -80f);

			Game.DoCoroutine(WhaitWhileFadingFakeLoadingStartVideo());
		}
	}

	/// <summary>
	/// Polls once per frame until the fake-loading screen stops fading, so the video does not start
	/// under the fade.
	/// </summary>
	private IEnumerator WhaitWhileFadingFakeLoadingStartVideo()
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
			
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			
			// Skip and finish both go to VideoFinish, which removes both listeners there.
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
		// A realtime wait, so the 0.7-second delay holds whatever the game's time scale is.
		yield return new WaitForSecondsRealtime(0.7f);
		
		m_videoPlayer.Play("travel_jagged", null);
	}

	/// <summary>
	/// Also called straight from StartVideo when no player was found, so the audio restore and the
	/// Cutscene start run in every case.
	/// </summary>
	public void VideoFinish()
	{
		if (m_videoPlayer!=null)
		{
			m_videoPlayer.gameObject.SetActive(false);
			Game.player.SetIgnoreInput(false);
			
			GuiMain.Instance.ShowGuiCutscene();
			
			GuiMain.Instance.disableMenuOpening = false;
			
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveListener(VideoFinish);
		}

		AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore(0.5f);
        Game.Instance.EnableReverbZones(true);
		
		Game.DoCoroutine(Cutscene());
	}
	
	/// <summary>
	/// Uses scaled waits: 0.5 s before Krenze spawns, 1 s to the aura and look-at, 1 s to reset
	/// MagicStart, then 1 s more before input returns and the dialogue starts, about 3.5 s in all.
	/// </summary>
	public IEnumerator Cutscene()
	{
		GuiMain.Instance.disableMenuOpening = true;
		
		Game.player.SetIgnoreInput(true);
		
		Script.fx.spawnFX("fx_krenze_spawn_spawner", "ch2_bsp_krenzebox_start", false);
		
		Script.quest.setQuestFinished("main2_9",4);
		Script.quest.setQuestHelperState("ch2_o_bossfight_ready",1);
		Script.quest.setQuestHelperState("ch2_o_bossfight_active",1);
		ScriptShadows.add_exp(2000);

		GuiMain.Instance.disableMenuOpening = true;

		yield return new WaitForSeconds(0.5f);
		
		Script.actor.spawner.spawn("ch2_bsp_krenzebox_start","krenze_spawner","ch1_h_krenze");

		Script.actor.fadeIn("ch1_h_krenze",1.5f);
		Script.actor.setTrigger("ch1_h_krenze","MagicStart");

		yield return new WaitForSeconds(1.0f);

		Script.fx.spawnFX("fx_krenze_aura_spawner", "ch2_bsp_krenzebox_start", "fx_krenze_aura",false);

		Script.actor.actorLookatPlayer("ch1_h_krenze");
		Script.actor.playerLookatActor("ch1_h_krenze");

		yield return new WaitForSeconds(1.0f);
		
		Script.actor.resetTrigger("ch1_h_krenze","MagicStart");
		
		yield return new WaitForSeconds(1.0f);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Game.player.SetIgnoreInput(false);

		GuiMain.Instance.disableMenuOpening = false;

		ScriptShadows.start_dialogue("dialogue_krenze_start5",true);
		
		GuiMain.Instance.disableMenuOpening = false;
	}
	
	/// <summary>
	/// Applies the same quest states, experience and Krenze spawn as Cutscene, but without effects
	/// or input locking, then schedules Dialogue after one second.
	/// </summary>
	public static void Spawn()
	{
		Script.quest.setQuestFinished("main2_9",4);
		Script.quest.setQuestHelperState("ch2_o_bossfight_ready",1);
		Script.quest.setQuestHelperState("ch2_o_bossfight_active",1);
		ScriptShadows.add_exp(2000);

		Script.actor.spawner.spawn("ch2_bsp_krenzebox_start","krenze_spawner","ch1_h_krenze");

		ScriptShadows.look_at_player("ch1_h_krenze");

		ScriptShadows.player_look_at("ch1_h_krenze");

		Script.CallWithDelay(1.0f, Dialogue);
	}

	public static void Dialogue()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_krenze_start5",true);
	}
}
