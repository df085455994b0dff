/*
 * Sets up the thole map on each start from quest and helper states: which music and ambience play,
 * which actors, helpers, travel points and interactions are on, and which side quests get marked
 * failed. Start calls OnEnter, then OnPostEnter, then DLC, before its own checks, so its later
 * steps can replace earlier choices, such as the music OnEnter starts. When house_cellar_reenter
 * is 1, Start hooks StartVideo to the fake loading fade; StartVideo plays a video whose skip or
 * finish leads to VideoFinish, which restores audio and input and shows the arrival popups.
 * Bark01, Quest02 and Quest03 form a chain of popups that are named by string in the
 * ScriptShadows.wait calls, so renaming them means updating those strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Map script for the thole map, built on MapScript; its overrides are the entry points the base
/// class calls, and the rest are helpers run from Start or scheduled by name.
/// </summary>
public class ch1_thole_mapstart : MapScript
{
	/// <summary>
	/// Ambience root for the normal town; Start turns it on unless ch2emptythole is 2. It is
	/// null-checked before each use, so the scene may leave it unassigned.
	/// </summary>
	public GameObject commonTholeAudioObject;
	/// <summary>
	/// Ambience root for the emptied town; Start turns it on only when ch2emptythole is 2, and
	/// always sets it to the opposite of commonTholeAudioObject.
	/// </summary>
	public GameObject abandonedTholeAudioObject;

	// Start is called before the first frame update
	public override void Start ()
	{
		// Base setup runs before any map-specific step below.
		base.Start ();
		// OnEnter starts the "common" music, so the abandoned branch below must run after it for
		// "abandoned" to be the track that stays.
		this.OnEnter();
		// OnPostEnter runs after OnEnter and turns off some of the same actors and interactions
		// again, such as ch1_ht_dione and the main entrance travel point, so its rules decide the
		// final state.
		this.OnPostEnter();
		this.DLC();
        Script.RevealMap();

        //Ak sa nepustil serial v thole?
        if(Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			// Example: with ch2emptythole at 2, the "common" track started in OnEnter is replaced
			// here, and the two ambience roots are swapped.
			MusicPlayer.Play("abandoned");
            if(commonTholeAudioObject)
                commonTholeAudioObject.SetActive(false);
            if(abandonedTholeAudioObject)
                abandonedTholeAudioObject.SetActive(true);
        }
        else
		{
            if (commonTholeAudioObject)
                commonTholeAudioObject.SetActive(true);
            if (abandonedTholeAudioObject)
                abandonedTholeAudioObject.SetActive(false);
        }

		//Vyber vypalanku
		if(Game.demo_mode != Game.GAME_MODE.SALES_BUILD)
		{
			// Only a SALES_BUILD leaves the demo_portals helper as the scene sets it; every other
			// mode hides it on each start.
			Script.enableHelper("demo_portals", false);


		}

		//Bossfight s Jiaotanom
		if(Script.quest.getQuestHelperState("currentchapter") == 6)
		{
			// The experience multiplier lives on the shared Game.Instance, so it is set on every
			// start: 4 in chapter 6, and back to 1 in any other chapter so a chapter 6 value is
			// not carried elsewhere.
			Game.Instance.experienceModifier = 4f;
		}
		else
		{
			Game.Instance.experienceModifier = 1f;
		}

        // State 1 means the cellar video is pending; this branch prepares it and skips the entry
        // popups, which VideoFinish shows later instead.
        if(Script.quest.getQuestHelperState("house_cellar_reenter") == 1)
        {
            // Music, reverb and the mixer are muted here for the video; VideoFinish brings all
            // three back, including when no video player exists.
            MusicPlayer.Pause(0.5f);
            Game.Instance.EnableReverbZones(false);
            AudioManager.TransitionToAudioMixerSnapshot ("video",0.01f, -80f);
            // Removing StartVideo before adding it keeps at most one copy on the fade delegate, so
            // StartVideo cannot run twice if this map starts again while it is still attached.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= StartVideo; //remove manually or it gaves error
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += StartVideo;
            // The state is moved to 2 at once, so the video is armed only on this entry even if it
            // is later skipped.
            Script.quest.setQuestHelperState("house_cellar_reenter", 2);
        }
        else
        {
            //Fracizov dodatocny dialog
            if(Script.quest.getQuestHelperState("currentchapter") > 1 && Script.quest.getQuestHelperState("currentchapter") < 6)
            {
                // Only chapters 2 to 5 get this check. Example: chapter 3 with ch2tholepuppet at 1
                // sets it to 2 and starts Bark01 after 2 seconds; on any later entry the state is
                // 2, so a plain popup is shown instead.
                if(Script.quest.getQuestHelperState("ch2tholepuppet") == 1)
                {
                    Script.quest.setQuestHelperState("ch2tholepuppet",2);
                    ScriptShadows.wait(2f,"ch1_thole_mapstart","Bark01");
                }
                else
                {
                    // Each character check is independent; whichever one matches the active player
                    // shows its own line.
                    if(ScriptShadows.is_player("Kalig"))
                    ScriptShadows.add_player_popup("#5070", 2f, VoiceoverManager.Priority.High);
                    if(ScriptShadows.is_player("eria"))
                    ScriptShadows.add_player_popup("#5071", 2.0f, VoiceoverManager.Priority.High);
                    if(ScriptShadows.is_player("archer"))
                    ScriptShadows.add_player_popup("#5072", 2.0f, VoiceoverManager.Priority.High);
                }
            }

            //Popup "thole"
            if (Script.quest.getQuestState("main1_4A") != 2 && Script.quest.getQuestState("main1_4B") != 2 && Script.quest.getQuestState("main1_4C") != 2)
            {
                // The entry popup is shown only while none of main1_4A, main1_4B or main1_4C has
                // state 2.
                ScriptShadows.map_entering ("#2502");
            }
        }

		//Nastav zapalovanie cauldronu
		Script.actor.enableActor(Game.CurrentHolidayType() == HolidaySwitcher.HolidayType.Halloween,"pumpkin_cauldron");

		//Ak nemame navstiveny Ishkai thole, nastav mu podmienku navstivenia, aby sme mohli prejst do hry
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2 && Script.quest.getQuestHelperState("ht_zaardead") != 2)
		{
			// In chapter 2, with the town emptied and ht_zaardead not at 2, the player is sent
			// straight on to ch2_nomads_camp at the named flag. This is the last step of Start,
			// after all setup above.
			if(Script.quest.getQuestHelperState("currentchapter") == 2)
			{
				ScriptShadows.load_level("ch2_nomads_camp", "oca_travelpoint_thole_flag",true);
			}
		}
	}

	/// <summary>
	/// Toggles the DLC travel point as a set: when the DLC is available, the travel point actor and
	/// its marker are on and the barricades are off; otherwise each of the three is reversed.
	/// </summary>
	public void DLC()
	{
		if(DLCManager.IsDLCAvailable("dlc_arcanum"))
		{
			//Zobraz teleport do DLC
			Script.actor.enableActor(true,"dlc_arc_travelpoint_arclab");
			Script.enableHelper("marker_travelpoint_dlc", true);

			Script.enableHelper("dlc_arc_barricades", false);
		}
		else
		{
			Script.actor.enableActor(false,"dlc_arc_travelpoint_arclab");
			Script.enableHelper("marker_travelpoint_dlc", false);
			Script.enableHelper("dlc_arc_barricades", true);
		}
	}

    /// <summary>
    /// Player found by StartVideo and read by PlayVideo and VideoFinish. When no video instance
    /// exists it keeps whatever value it already held, and while it is null VideoFinish skips the
    /// player cleanup.
    /// </summary>
    private SubtitleVideoPlayer m_videoPlayer;
	/// <summary>
	/// Runs when the fake loading fade fires after Start subscribed it; either starts the thole
	/// video or goes straight to VideoFinish.
	/// </summary>
	private void StartVideo()
	{
        if(GuiResources.Instance.videoInstance)
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        if (m_videoPlayer != null)
        {
            // Menu opening, player input and the cutscene GUI are locked here; VideoFinish undoes
            // each of them in the same order.
            GuiMain.Instance.disableMenuOpening = true;
            Game.player.SetIgnoreInput (true);
            GuiMain.Instance.HideGuiCutscene ();

            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive (true);
            m_videoPlayer.Initialized ();

            // Assigning null drops every handler on the fade delegate, StartVideo included, so a
            // later fade cannot start the video again.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null; //hide are you sure prompt
            // Skip and normal end both go to VideoFinish, which removes these listeners again
            // after playback.
            m_videoPlayer.onSkip.AddListener (VideoFinish);
			m_videoPlayer.onFinish.AddListener (VideoFinish);

            // Playback is started from a coroutine run by Game, so the 0.7 second delay in
            // PlayVideo comes before the clip begins.
            Game.DoCoroutine (PlayVideo ());

            // The flag is written to PlayerPrefs, which is kept per device rather than in the
            // save, and only when a player was found.
            PlayerPrefs.SetInt ("thole_visited", 1);
        }
        else
        {
            // With no player, the delegate is still cleared and VideoFinish runs at once, so the
            // audio, music and reverb muted in Start are restored.
            GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
            VideoFinish ();
        }
	}


    /// <summary>
    /// Waits and then plays the "travel_thole" clip on the cached player; it relies on StartVideo
    /// having set m_videoPlayer first.
    /// </summary>
    public IEnumerator PlayVideo ()
    {
        // WaitForSecondsRealtime counts unscaled time, so the 0.7 second delay still passes if the
        // game's time scale is zero.
        yield return new WaitForSecondsRealtime (0.7f);
		m_videoPlayer.Play ("travel_thole", null);
    }

    /// <summary>
    /// Called from the player's skip or finish events, or directly from StartVideo when no player
    /// exists; it ends the video state and then shows the entry popups that Start skipped.
    /// </summary>
    public void VideoFinish()
    {
        if (m_videoPlayer != null)
        {
            m_videoPlayer.gameObject.SetActive (false);
            Game.player.SetIgnoreInput (false);
            GuiMain.Instance.ShowGuiCutscene ();
            GuiMain.Instance.disableMenuOpening = false;
			// onFinish listeners are removed, and the VideoFinish listener is removed from onSkip,
			// so no listener is left after each playback.
			m_videoPlayer.onFinish.RemoveAllListeners ();
			m_videoPlayer.onSkip.RemoveListener (VideoFinish);
        }
        // Reverses the mute done in Start: main mixer snapshot, music resume and restored audio
        // over 0.5 seconds, then reverb zones back on.
        AudioManager.TransitionToAudioMixerSnapshot ("main", 0.5f, -80f);
        MusicPlayer.Resume(0.5f);
        AudioManager.Restore (0.5f);
        Game.Instance.EnableReverbZones(true);

        //Fracizov dodatocny dialog
        if(Script.quest.getQuestHelperState("currentchapter") > 1)
        {
            // Unlike the matching check in Start, there is only a lower bound here, so chapter 6
            // and above also reach the ch2tholepuppet test.
            if(Script.quest.getQuestHelperState("ch2tholepuppet") == 1)
            {
                Script.quest.setQuestHelperState("ch2tholepuppet",2);
                ScriptShadows.wait(2f,"ch1_thole_mapstart","Bark01");
            }
            else
            {
                if(ScriptShadows.is_player("Kalig"))
                ScriptShadows.add_player_popup("#5070", 2f, VoiceoverManager.Priority.High);
                if(ScriptShadows.is_player("eria"))
                ScriptShadows.add_player_popup("#5071", 2.0f, VoiceoverManager.Priority.High);
                if(ScriptShadows.is_player("archer"))
                ScriptShadows.add_player_popup("#5072", 2.0f, VoiceoverManager.Priority.High);
            }
        }
        else
        {
            // Chapter 1 or lower gets the plain popup with no puppet check.
            if(ScriptShadows.is_player("Kalig"))
            ScriptShadows.add_player_popup("#5070", 2f, VoiceoverManager.Priority.High);
            if(ScriptShadows.is_player("eria"))
            ScriptShadows.add_player_popup("#5071", 2.0f, VoiceoverManager.Priority.High);
            if(ScriptShadows.is_player("archer"))
            ScriptShadows.add_player_popup("#5072", 2.0f, VoiceoverManager.Priority.High);
        }

        //Popup "thole"
        if (Script.quest.getQuestState("main1_4A") != 2 && Script.quest.getQuestState("main1_4B") != 2 && Script.quest.getQuestState("main1_4C") != 2)
        {
            // Same rule as in Start: shown only while none of the three main1_4 quests has state
            // 2.
            ScriptShadows.map_entering("#2502");
        }
    }
	
	/// <summary>
	/// Adds nothing to the base map end.
	/// </summary>
	public override void MapEnd()
	{
		base.MapEnd();

	}
	
	/// <summary>
	/// Left empty, so nothing on this map is rebuilt when save data loads; the setup happens only
	/// in Start.
	/// </summary>
	public override void OnSaveDataLoaded()
	{
	}
	
	public override void OnPickItem(string name)
	{
		// The base handler runs before the knife check below.
		base.OnPickItem (name);
		
		// Picking up special_silkknife advances knife_side1_107 from 2 to 3; at any other state
		// the pickup leaves the quest alone.
		if(name == "special_silkknife")
		{
			if(Script.quest.getQuestState("knife_side1_107") == 2)
			{
				Script.quest.setQuestState("knife_side1_107",3);
			}
		}
	}

    /// <summary>
    /// Repeats the switch already done in OnEnter, now that the players are ready.
    /// </summary>
    public override void OnPlayersReady()
    {
        base.OnPlayersReady();

        // Switches only outside the dreamworld, and only when the main character is alive but not
        // the active one.
        if (!Game.isDreamworld 
            && ScriptShadows.is_main_char_alive() && !ScriptShadows.is_main_character_active())
        {
			ScriptShadows.switch_to_main_char();
        }
	}

    /// <summary>
    /// Sets map-entry quest flags and the state of doors, travel points, effects and chapter 6
    /// content from the current quest states.
    /// </summary>
    public void OnEnter()
	{
		Script.quest.setQuestHelperState("travel_check",1);
		
		// Start may replace this track with "abandoned" right after.
		MusicPlayer.Play("common");

        if (!Game.isDreamworld 
            && ScriptShadows.is_main_char_alive() && !ScriptShadows.is_main_character_active())
        {
			ScriptShadows.switch_to_main_char();
        }
		
		// After this line cenotaph_thole is always 2; the check only avoids a write when it is
		// already 2.
		if(Script.quest.getQuestHelperState("cenotaph_thole") != 2)
		{
			Script.quest.setQuestHelperState("cenotaph_thole",2);
		}
		
		// The effect spawns on the poison bag only from state 4 up, and only while the quest is
		// not failed.
		if(Script.quest.getQuestState("demon_side_101") >= 4 && !Script.quest.isQuestFailed("demon_side_101"))
		{
			Script.fx.spawnFXOnActor("fx_poisoned_supplies_spawner","ht_poisonbag02_original",true);
		}
		
		//Ak sme uz odovzdali Dione
		if(Script.quest.getQuestHelperState("ch1_tope_arrested") == 2)
		{
			Script.actor.enableActor(false,"ch1_ht_dione");
		}
		

		

		
		//Check ci mame tain ukazat
		if(Script.quest.getQuestState("main1_3") < 7)
		{
			// Before main1_3 reaches 7 the door can be used and the hideout travel point cannot;
			// from 7 on the two are swapped.
			Script.obj.makeInteractable("ht_arcanumdoor",true);
			Script.obj.makeInteractable("ht_travelpoint_hideout",false);
		}
		else
		{
			Script.obj.makeInteractable("ht_arcanumdoor",false);
			Script.obj.makeInteractable("ht_travelpoint_hideout",true);
		}


		///////////////////////////////////////////////////////////////
		//  V pevnosti
		//
		if(Script.quest.getQuestState("heirloom_side1_103") < 3)
		{
			// Three cases: heirloom_side1_103 below 3 gives the door; otherwise
			// ch1_gos_dooravalaible at 2 gives the travel point. Example: heirloom at 5 with the
			// helper at 1 leaves both unusable.
			Script.obj.makeInteractable("ht_fightguildcellar_door",true);
			Script.obj.makeInteractable("ht_travelpoint_fightguildcellar",false);
		}
		else
		if(Script.quest.getQuestHelperState("ch1_gos_dooravalaible") == 2)
		{
			Script.obj.makeInteractable("ht_fightguildcellar_door",false);
			Script.obj.makeInteractable("ht_travelpoint_fightguildcellar",true);
		}
		else
		{
			Script.obj.makeInteractable("ht_fightguildcellar_door",false);
			Script.obj.makeInteractable("ht_travelpoint_fightguildcellar",false);
		}
		
		Script.actor.enableActor(false, "ch6_blind_demon");




		//Ak sme v orgovskom dungi
		if(Script.quest.getQuestHelperState("currentchapter") == 6)
		{
			Script.actor.enableActor(true, "ch6_thd_gos_gate");
			//Zavri dvere po dialogu s Nemekom
			if(Script.quest.getQuestState("main6_3A") < 4)
			{
				// The gate is made usable only below state 4; from 4 on nothing here changes it,
				// so it keeps whatever state it already had.
				Script.obj.makeInteractable("ch6_thd_gos_gate",true);
			}
			
			//Ociscinec v tom case nic v thole nema
			Script.actor.enableActor(false,"ht_travelpoint_mainentrance");
			// Chapter 6 closes the main entrance and the fight guild cellar, whatever the earlier
			// door checks set.
			Script.obj.makeInteractable("ht_travelpoint_mainentrance",false);
			
			Script.obj.makeInteractable("ht_travelpoint_fightguildcellar",false);
			Script.obj.makeInteractable("ht_fightguildcellar_door",false);
			
			//Portal prepychu
			Script.enableHelper("ch6_thd_gos_gate_mesh",true);
			
			//Nemek
			//Ak sme sa ho nepustili spravit slusne
			if(Script.quest.getQuestHelperState("ch3sparenemek") == 2)
			{
				// Nemek appears only when ch3sparenemek is 2: below main6_3A state 4 he is held at
				// the prison point with the prison effect, and from 4 on he stands at the stand
				// point.
				Script.actor.enableActor(true, "ch6_nemek");
				
				if(Script.quest.getQuestState("main6_3A") < 4)
				{
					Script.actor.actorTeleport("ch6_nemek","ch6_nemek_prison_point");
					Script.fx.spawnFXOnActor("fx_nemek_magic_prison_spawner","ch6_nemek","fx_nemek_prison",false);
				}
				else if(Script.quest.getQuestState("main6_3A") >= 4)
				{
					Script.actor.actorTeleport("ch6_nemek","ch6_nemek_stand_point");
				}
			}
			else
			{
				Script.actor.enableActor(false, "ch6_nemek");
			}
			
			if(Script.quest.getQuestState("main6_3A") == 4)
			{
				// The ten servants show only at exactly main6_3A state 4; at 3 or 5 all ten are
				// hidden.
				Script.actor.enableActor(true, "demonthrall_servant_01");
				Script.actor.enableActor(true, "demonthrall_servant_02");
				Script.actor.enableActor(true, "demonthrall_servant_03");
				Script.actor.enableActor(true, "demonthrall_servant_04");
				Script.actor.enableActor(true, "demonthrall_servant_05");
				Script.actor.enableActor(true, "demonthrall_servant_06");
				Script.actor.enableActor(true, "demonthrall_servant_07");
				Script.actor.enableActor(true, "demonthrall_servant_08");
				Script.actor.enableActor(true, "demonthrall_servant_09");
				Script.actor.enableActor(true, "demonthrall_servant_10");
			}
			else
			{
				Script.actor.enableActor(false, "demonthrall_servant_01");
				Script.actor.enableActor(false, "demonthrall_servant_02");
				Script.actor.enableActor(false, "demonthrall_servant_03");
				Script.actor.enableActor(false, "demonthrall_servant_04");
				Script.actor.enableActor(false, "demonthrall_servant_05");
				Script.actor.enableActor(false, "demonthrall_servant_06");
				Script.actor.enableActor(false, "demonthrall_servant_07");
				Script.actor.enableActor(false, "demonthrall_servant_08");
				Script.actor.enableActor(false, "demonthrall_servant_09");
				Script.actor.enableActor(false, "demonthrall_servant_10");
			}
		}
		else
		{
			// Outside chapter 6 the gate, its mesh, Nemek and all ten servants are turned off, so
			// none of them stays on from the scene.
			Script.obj.makeInteractable("ch6_thd_gos_gate",false);
			Script.actor.enableActor(false, "ch6_thd_gos_gate");
			Script.enableHelper("ch6_thd_gos_gate_mesh",false);
			
			Script.actor.enableActor(false, "ch6_nemek");
			
			Script.actor.enableActor(false, "demonthrall_servant_01");
			Script.actor.enableActor(false, "demonthrall_servant_02");
			Script.actor.enableActor(false, "demonthrall_servant_03");
			Script.actor.enableActor(false, "demonthrall_servant_04");
			Script.actor.enableActor(false, "demonthrall_servant_05");
			Script.actor.enableActor(false, "demonthrall_servant_06");
			Script.actor.enableActor(false, "demonthrall_servant_07");
			Script.actor.enableActor(false, "demonthrall_servant_08");
			Script.actor.enableActor(false, "demonthrall_servant_09");
			Script.actor.enableActor(false, "demonthrall_servant_10");
		}
	}
	
	public void OnPostEnter()
	{
		// These actors are hidden on every entry, whatever the quest states.
		Script.actor.enableActor(false,"ironclad_zombie_npc");
		Script.actor.enableActor(false,"darmok");
		Script.actor.enableActor(false,"ht_cs_soldier01");
		Script.actor.enableActor(false,"ht_cs_soldier03");

		// blind_demon is looked up first, so the disable runs only when that actor exists on this
		// map.
		if(Script.actor.getActor("blind_demon") != null)
		{
			Script.actor.enableActor(false,"blind_demon");
		}
		
		
		
		//Zmena postav ak sme opustili Thole lebo sme ho vyhrali
		if(Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			// With the town emptied, the guards, wardens, named townsfolk and merchants are
			// removed and the meta characters are enabled in their place.
			ScriptShadows.disable_actor("guard_soldier01");
			ScriptShadows.disable_actor("guard_soldier02");
			ScriptShadows.disable_actor("guard_soldier03");
			ScriptShadows.disable_actor("guard_soldier04");
			
			
			ScriptShadows.disable_actor("silk_warden_01");
			ScriptShadows.disable_actor("silk_warden_02");
			ScriptShadows.disable_actor("silk_warden_03");
			ScriptShadows.disable_actor("silk_warden_04");
			ScriptShadows.disable_actor("silk_warden_05");
			ScriptShadows.disable_actor("silk_warden_06");
			ScriptShadows.disable_actor("silk_warden_07");
			ScriptShadows.disable_actor("silk_warden_08");
			ScriptShadows.disable_actor("silk_warden_09");
			ScriptShadows.disable_actor("silk_warden_10");
			ScriptShadows.disable_actor("silk_warden_11");
			ScriptShadows.disable_actor("silk_warden_12");
			ScriptShadows.disable_actor("silk_warden_13");
			ScriptShadows.disable_actor("silk_warden_14");
			
			ScriptShadows.disable_actor("thole_guard_01");
			ScriptShadows.disable_actor("thole_guard_02");
			ScriptShadows.disable_actor("thole_guard_03");
			ScriptShadows.disable_actor("thole_guard_04b");
			ScriptShadows.disable_actor("thole_guard_05");
			ScriptShadows.disable_actor("thole_guard_05b");
			ScriptShadows.disable_actor("thole_guard_06");
			ScriptShadows.disable_actor("thole_guard_06b");
			
			ScriptShadows.disable_actor("ch1_ht_captain");
			ScriptShadows.disable_actor("ch1_ht_marib");
			
			//Disable steel wardenov a misc npc
			ScriptShadows.disable_actor("steel_warden_01");
			ScriptShadows.disable_actor("steel_warden_02");
			ScriptShadows.disable_actor("merch_tesset");
			ScriptShadows.disable_actor("merch_rabbath");
			ScriptShadows.disable_actor("merch_fayruz");
			ScriptShadows.disable_actor("merch_wanion");
			ScriptShadows.disable_actor("ch1_ht_shakkik");
			ScriptShadows.disable_actor("ch1_ht_morphew");
			ScriptShadows.disable_actor("ch1_ht_dione");
			ScriptShadows.disable_actor("ch1_ht_tope");
			ScriptShadows.disable_actor("merch_akram");
			ScriptShadows.disable_actor("ch1_ht_arashad");

            ScriptShadows.disable_actor("merchant1");
            ScriptShadows.disable_actor("merchant2");
            ScriptShadows.disable_actor("merchant3");
            ScriptShadows.disable_actor("merchant4");
            ScriptShadows.disable_actor("merchant5");
            ScriptShadows.disable_actor("merchant6");
            ScriptShadows.disable_actor("merchant7");

            Script.enableHelper("townfolk", false);

            // These meta characters are switched on only in the emptied-town case; no branch here
            // turns them off.
            ScriptShadows.enable_map_player("zaar_meta");
            ScriptShadows.enable_map_player("ishkai_meta");
            ScriptShadows.enable_map_player("ironclad_meta");
            ScriptShadows.enable_map_player("sebekan_meta");
            ScriptShadows.enable_map_player("woodman_meta");
            ScriptShadows.enable_map_player("carissa_meta");
            ScriptShadows.enable_map_player("wasp_meta");
            ScriptShadows.enable_map_player("darius_meta");
            ScriptShadows.enable_map_player("falon_meta");
            ScriptShadows.enable_map_player("draconite_meta");
            ScriptShadows.enable_map_player("shadowhand_meta");
            ScriptShadows.enable_map_player("necromancer_meta");
            ScriptShadows.enable_map_player("chromaton_meta");

			//Disable merchant markerov
			Script.enableHelper("marker_merch_wanion", false);
			// The merchant markers go with their merchants, so no marker points at a removed
			// actor.
			Script.enableHelper("marker_merch_morphew", false);
			Script.enableHelper("marker_merch_fayruz", false);
			Script.enableHelper("marker_merch_tesset", false);
			Script.enableHelper("marker_merch_rabbath", false);
			Script.enableHelper("marker_merch_akram", false);

			//Disable tazne zviera
			Script.actor.enableActor(false, "tazne_zviera");
		}

        //Odstran questy co su uz fail v thole ak sme presli na dalsiu chapteru
        if (Script.quest.getQuestHelperState("currentchapter") > 3 || Script.quest.getQuestHelperState("ch2emptythole") == 2)
        {

            //Odstran obstacle pri branach
            ScriptShadows.remove_obstacle("ht_fightguild_kolizia");

            // This block also runs from chapter 4 on when ch2emptythole is not 2, so it repeats
            // the town clearing above under that wider condition.
            ScriptShadows.disable_interaction("ht_travelpoint_mainentrance");
            ScriptShadows.disable_interaction("ht_travelpoint_fightguildcellar");

            ScriptShadows.disable_actor("steel_warden_01");
            ScriptShadows.disable_actor("steel_warden_02");
            ScriptShadows.disable_actor("merch_tesset");
            ScriptShadows.disable_actor("merch_rabbath");
            ScriptShadows.disable_actor("merch_fayruz");
            ScriptShadows.disable_actor("merch_wanion");
            ScriptShadows.disable_actor("ch1_ht_shakkik");
            ScriptShadows.disable_actor("ch1_ht_morphew");
            ScriptShadows.disable_actor("ch1_ht_dione");
            ScriptShadows.disable_actor("ch1_ht_tope");
            ScriptShadows.disable_actor("merch_akram");
            ScriptShadows.disable_actor("ch1_ht_arashad");
            ScriptShadows.disable_actor("merchant1");
            ScriptShadows.disable_actor("merchant2");
            ScriptShadows.disable_actor("merchant3");
            ScriptShadows.disable_actor("merchant4");
            ScriptShadows.disable_actor("merchant5");
            ScriptShadows.disable_actor("merchant6");
            ScriptShadows.disable_actor("merchant7");
            Script.enableHelper("townfolk", false);

            //Preventivne aj tych strazcu z thole v dungi odstran
            ScriptShadows.disable_actor("guard_soldier01");
            ScriptShadows.disable_actor("guard_soldier02");
            ScriptShadows.disable_actor("guard_soldier03");
            ScriptShadows.disable_actor("guard_soldier04");


            ScriptShadows.disable_actor("silk_warden_01");
            ScriptShadows.disable_actor("silk_warden_02");
            ScriptShadows.disable_actor("silk_warden_03");
            ScriptShadows.disable_actor("silk_warden_04");
            ScriptShadows.disable_actor("silk_warden_05");
            ScriptShadows.disable_actor("silk_warden_06");
            ScriptShadows.disable_actor("silk_warden_07");
            ScriptShadows.disable_actor("silk_warden_08");
            ScriptShadows.disable_actor("silk_warden_09");
            ScriptShadows.disable_actor("silk_warden_10");
            ScriptShadows.disable_actor("silk_warden_11");
            ScriptShadows.disable_actor("silk_warden_12");
            ScriptShadows.disable_actor("silk_warden_13");
            ScriptShadows.disable_actor("silk_warden_14");

            ScriptShadows.disable_actor("thole_guard_01");
            ScriptShadows.disable_actor("thole_guard_02");
            ScriptShadows.disable_actor("thole_guard_03");
            ScriptShadows.disable_actor("thole_guard_04b");
            ScriptShadows.disable_actor("thole_guard_05");
            ScriptShadows.disable_actor("thole_guard_05b");
            ScriptShadows.disable_actor("thole_guard_06");
            ScriptShadows.disable_actor("thole_guard_06b");

            ScriptShadows.disable_actor("ch1_ht_captain");
            ScriptShadows.disable_actor("ch1_ht_marib");

            //Ak su questy u tohto npc otvorene tak
            //Nastav failed stav per quest
            if (Script.quest.getQuestState("spidercull_side1_1021") > 1 && Script.quest.getQuestState("spidercull_side1_1021") < 13)
            {
                // Each side quest check works the same way: only a quest that has started (above
                // 1) and is below the given end state is failed with that state. Example:
                // spidercull_side1_1021 at 5 becomes failed with 13, while at 1 or 13 it is left
                // unchanged.
                Script.quest.setQuestFailed("spidercull_side1_1021", 13);
            }

            if (Script.quest.getQuestState("stopinfn_side1_1022") > 1 && Script.quest.getQuestState("stopinfn_side1_1022") < 5)
            {
                Script.quest.setQuestFailed("stopinfn_side1_1022", 5);
            }

            if (Script.quest.getQuestState("queen_side1_1023") > 1 && Script.quest.getQuestState("queen_side1_1023") < 7)
            {
                Script.quest.setQuestFailed("queen_side1_1023", 7);
            }

            if (Script.quest.getQuestState("heirloom_side1_103") > 1 && Script.quest.getQuestState("heirloom_side1_103") < 13)
            {
                Script.quest.setQuestFailed("heirloom_side1_103", 13);
            }

            if (Script.quest.getQuestState("quest_tomeofsmithery") > 1 && Script.quest.getQuestState("quest_tomeofsmithery") < 9)
            {
                Script.quest.setQuestFailed("quest_tomeofsmithery", 9);
            }

            if (Script.quest.getQuestState("dispute_side1_106") > 1 && Script.quest.getQuestState("dispute_side1_106") < 9)
            {
                Script.quest.setQuestFailed("dispute_side1_106", 9);
            }

            if (Script.quest.getQuestState("knife_side1_107") > 1 && Script.quest.getQuestState("knife_side1_107") < 4)
            {
                Script.quest.setQuestFailed("knife_side1_107", 4);
            }

            if (Script.quest.getQuestState("tariff_side1_108") > 1 && Script.quest.getQuestState("tariff_side1_108") < 10)
            {
                Script.quest.setQuestFailed("tariff_side1_108", 10);
            }

            if (Script.quest.getQuestState("ishkai_side1_109") > 1 && Script.quest.getQuestState("ishkai_side1_109") < 8)
            {
                Script.quest.setQuestFailed("ishkai_side1_109", 9);
            }

            if (Script.quest.getQuestState("scorpionking_side_2_101") > 1 && Script.quest.getQuestState("scorpionking_side_2_101") < 4)
            {
                Script.quest.setQuestFailed("scorpionking_side_2_101", 4);
            }

            if (Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("merchants_side2_102") < 10)
            {
                Script.quest.setQuestFailed("merchants_side2_102", 10);
            }

            if (Script.quest.getQuestState("main2_4") > 1 && Script.quest.getQuestState("main2_4") < 4)
            {
                Script.quest.setQuestFailed("main2_4", 4);
            }

            if (Script.quest.getQuestState("main2_5") > 1 && Script.quest.getQuestState("main2_5") < 7)
            {
                Script.quest.setQuestFailed("main2_5", 7);
            }

            if (Script.quest.getQuestState("main2_6") > 1 && Script.quest.getQuestState("main2_6") < 7)
            {
                Script.quest.setQuestFailed("main2_6", 7);
            }

            //Main Thole quest
            if (Script.quest.getQuestState("main2_6") == 10)
            {
                Script.quest.setQuestFailed("main2_6", 7);
            }
        }




        if(Script.quest.getQuestHelperState("currentchapter") >= 3)
        {
            // From chapter 3 on, the dead guard props and dropped weapons are shown, the steel
            // wardens are removed and the gate obstacle is cleared; below chapter 3 the props are
            // hidden.
            Script.enableHelper("thole_guard_dead_c_01",true);
            Script.enableHelper("thole_guard_dead_weapon_01",true);
            Script.enableHelper("thole_guard_dead_weapon_02",true);
            Script.enableHelper("thole_guard_dead_a_01",true);
            Script.enableHelper("thole_guard_dead_b_01",true);
            Script.enableHelper("thole_guard_dead_weapon_03",true);
            Script.enableHelper("thole_guard_dead_a_02",true);
            Script.enableHelper("thole_guard_dead_weapon_04",true);
            Script.enableHelper("thole_guard_dead_c_02",true);
            Script.enableHelper("thole_guard_dead_weapon_05",true);

            ScriptShadows.disable_actor("steel_warden_01");
            ScriptShadows.disable_actor("steel_warden_02");

            //Odstran obstacle pri branach
            ScriptShadows.remove_obstacle("ht_fightguild_kolizia");
        }
        else
        {
            // The props are turned off by name on each entry below chapter 3, so they never show
            // early.
            Script.enableHelper("thole_guard_dead_c_01",false);
            Script.enableHelper("thole_guard_dead_weapon_01",false);
            Script.enableHelper("thole_guard_dead_weapon_02",false);
            Script.enableHelper("thole_guard_dead_a_01",false);
            Script.enableHelper("thole_guard_dead_b_01",false);
            Script.enableHelper("thole_guard_dead_weapon_03",false);
            Script.enableHelper("thole_guard_dead_a_02",false);
            Script.enableHelper("thole_guard_dead_weapon_04",false);
            Script.enableHelper("thole_guard_dead_c_02",false);
            Script.enableHelper("thole_guard_dead_weapon_05",false);

        }



        //Zapni travelpoint v Dome obchodnikov
        if (Script.quest.getQuestState("ishkai_side1_109") < 2)
        {
            // The merchant guild travel point opens once ishkai_side1_109 reaches 2.
            Script.obj.makeInteractable("ht_travelpoint_merchguild", false);
        }
        else
        {
            Script.obj.makeInteractable("ht_travelpoint_merchguild", true);
        }



        //Quest osudu krameru Zaarovi
        //Prepni lootovacie boxy s pomarnicami
        if (Script.quest.getQuestState("demon_side_101") < 3)
        {
            // Three cases on demon_side_101: below 3 both cargo objects are hidden and the bag
            // can't be used; at 3 the first cargo shows and the bag is usable; above 3 the bag is
            // always unusable.
            ScriptShadows.hide_object("3051 market_cargo_a");
            ScriptShadows.hide_object("3052 market_cargo_a");
            ScriptShadows.disable_interaction("ht_poisonbag02_original");
        }

        if (Script.quest.getQuestState("demon_side_101") == 3)
        {
            ScriptShadows.show_object("3051 market_cargo_a");
            ScriptShadows.hide_object("3052 market_cargo_a");
            ScriptShadows.enable_interaction("ht_poisonbag02_original");
        }

        if (Script.quest.getQuestState("demon_side_101") > 3)
        {
            // Above state 3, ch1smashphial at 2 shows the first cargo object; any other value
            // shows the second one instead.
            if (Script.quest.getQuestHelperState("ch1smashphial") == 2)
            {
                ScriptShadows.show_object("3051 market_cargo_a");
                ScriptShadows.hide_object("3052 market_cargo_a");
                ScriptShadows.disable_interaction("ht_poisonbag02_original");
            }
            else
            {
                ScriptShadows.hide_object("3051 market_cargo_a");
                ScriptShadows.show_object("3052 market_cargo_a");
                ScriptShadows.disable_interaction("ht_poisonbag02_original");
            }
        }

	}




    /// <summary>
    /// Static popup step scheduled by name from the puppet checks in Start and VideoFinish. With
    /// ch2betraythole at 2 it starts the Quest02 chain only while main2_4 is 1, and any other
    /// main2_4 value shows nothing; without the betrayal it shows a single popup.
    /// </summary>
    public static void Bark01()
    {
        //Popup "thole"
		if(Script.quest.getQuestHelperState("ch2betraythole") == 2)
		{
        if (Script.quest.getQuestState("main2_4") == 1)
			{
                // The value returned by add_player_popup is used as the delay before Quest02, so
                // the next step follows this popup.
                if(ScriptShadows.is_player("Kalig"))
                ScriptShadows.wait(ScriptShadows.add_player_popup("#5070", 2f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest02");
                if(ScriptShadows.is_player("eria"))
                ScriptShadows.wait(ScriptShadows.add_player_popup("#5071", 2.0f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest02");
                if(ScriptShadows.is_player("archer"))
                ScriptShadows.wait(ScriptShadows.add_player_popup("#5072", 2.0f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest02");
			}
		}
		else
		{
            if(ScriptShadows.is_player("Kalig"))
            ScriptShadows.add_player_popup("#5070", 2f, VoiceoverManager.Priority.High);
            if(ScriptShadows.is_player("eria"))
            ScriptShadows.add_player_popup("#5071", 2.0f, VoiceoverManager.Priority.High);
            if(ScriptShadows.is_player("archer"))
            ScriptShadows.add_player_popup("#5072", 2.0f, VoiceoverManager.Priority.High);
		}
    }

    /// <summary>
    /// Second step of the chain: shows the next popup, schedules Quest03 the same way, and moves
    /// main2_4 to 2.
    /// </summary>
    public static void Quest02()
    {
        if(ScriptShadows.is_player("Kalig"))
        ScriptShadows.wait(ScriptShadows.add_player_popup("#5073", 2f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest03");
        if(ScriptShadows.is_player("eria"))
        ScriptShadows.wait(ScriptShadows.add_player_popup("#5074", 2.0f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest03");
        if(ScriptShadows.is_player("archer"))
        ScriptShadows.wait(ScriptShadows.add_player_popup("#5075", 2.0f, VoiceoverManager.Priority.High),"ch1_thole_mapstart","Quest03");

        // Setting main2_4 to 2 means a later Bark01 no longer matches state 1, so the chain cannot
        // start again.
        Script.quest.setQuestState("main2_4",2);
    }

    /// <summary>
    /// Last step of the chain: a 3 second popup for the active character, with nothing scheduled
    /// after it.
    /// </summary>
    public static void Quest03()
    {
        if(ScriptShadows.is_player("Kalig"))
        ScriptShadows.add_player_popup("#5076", 3f, VoiceoverManager.Priority.High);
        if(ScriptShadows.is_player("eria"))
        ScriptShadows.add_player_popup("#5077", 3.0f, VoiceoverManager.Priority.High);
        if(ScriptShadows.is_player("archer"))
        ScriptShadows.add_player_popup("#5078", 3.0f, VoiceoverManager.Priority.High);
    }
}
