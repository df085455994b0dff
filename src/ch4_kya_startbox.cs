/*
 * Start subscribes OnPlayersReady to GuiFakeLoading's fade event, and its first call launches
 * FirstCutscene. FirstCutscene locks controls and actor switching, caches the scrub and attach
 * helpers, disables the player's agent and sets _moving. Update then pins the player's height to
 * the attach point and spins the scrubs until animationLength passes, then restores control.
 * Later, FirstCutscene starts a bark chain that continues through the static Bark methods named in
 * ScriptShadows.wait calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_kya_startbox : Trigger
{
	Vector3 _startPosition;
	Vector3 _destinationPosition;
	bool _moving;
	float _timer;
	Transform _scrub_1;
	Transform _scrub_2;
	Transform _scrub_3;
	Transform _scrub_4;
	Transform _playerAttach;
	/// <summary>
	/// Chooses in OnPlayersReady between running the cutscene and snapping the elevator straight to
	/// its raised state.
	/// </summary>
	bool m_entered = false;
	public float animationLength = 5.0f;
	/// <summary>
	/// Degrees per second for Transform.Rotate; over the default 5 s animationLength, each scrub
	/// turns about 1000 degrees.
	/// </summary>
	float _rotationSpeed = 200.0f;
	/// <summary>
	/// Lets OnPlayersReady act only on the first fade event after Start.
	/// </summary>
	[System.NonSerialized] bool m_started = false;
	
	PlayerController _player;

	public override void Start()
	{
		base.Start();
		m_started = false;
		// Removing before adding keeps exactly one subscription if Start runs again on this
		// instance.
		GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered -= OnPlayersReady;
		GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered += OnPlayersReady;
	}

	public void OnPlayersReady()
	{
		if (m_started == false)
		{
			m_started = true;
			if (!m_entered)
			{
                Game.DoCoroutine(FirstCutscene(true));
				m_entered = true;
			}
			else
			{
				Script.playHelperAnimation("first_elevator_helper", "instant_up");
				// Assigning null removes every subscriber of the event, not just this handler.
				GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
                Game.canSwitchActors = true;
			}
		}
	}

	public void Update()
	{
		if (_moving)
		{
			if (_timer < animationLength)
			{
				_timer += Time.deltaTime;
				// Only Y follows the attach point; X and Z keep the player's own values.
				_player.transform.position = new Vector3(_player.transform.position.x, _playerAttach.position.y, _player.transform.position.z);
				_scrub_1.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime);
				_scrub_2.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime);
				_scrub_3.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime);
				_scrub_4.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime);
			}
			else
			{
				// Reached on the first frame past animationLength; clearing _moving makes the end
				// fx and control restore happen only once.
				Script.fx.spawnFX("elevator_end_fx_spawner", "player_attach_place_first_elevator_helper", "elevator_end", false);
				_moving = false;
				_player.agent.enabled = true;
				Game.canSwitchActors = true;
				ScriptShadows.enable_controls();
			}
		}
	}

	public IEnumerator FirstCutscene(bool barks = true)
	{
		yield return new WaitForSeconds(1.0f);

		ScriptShadows.disable_controls();
		_player = Game.player;
		Game.canSwitchActors = false;
		_scrub_1 = Script.getHelper("first_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("first_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("first_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("first_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_first_elevator_helper").transform;
		// The agent stays off until Update's end branch turns it back on.
		_player.agent.enabled = false;
		Script.playHelperAnimation("first_elevator_helper", "up");
		Script.fx.spawnFX("elevator_loop_long_fx_spawner", "player_attach_place_first_elevator_helper", "elevator_loop", true);
		_moving = true;
		_timer = 0;
		Script.playHelperAnimation("first_elevator_camera_helper", "anim");
		Script.camera.cameraTransition("first_elevator_camera_helper", 1.0f, 0.5f, 9.0f, 0.01f, false, true, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(1.0f);
		GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

		// From the fade, 1 s + 1 s + 7.5 s puts the bark at 9.5 s, after the ride that began at 1
		// s and lasted 5 s.
		yield return new WaitForSeconds(7.5f);

		if (barks)
		{
			// The class and method names passed as strings must match the static Bark methods
			// below, or the chain stops.
			ScriptShadows.wait(ScriptShadows.add_player_popup("#13828", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkStart01");
		}
	}

	/// <summary>
	/// Checks Kalig, eria, then archer. Archer's line depends on main4_7 being past 1. With none of
	/// them enabled, the chain ends here.
	/// </summary>
	public static void BarkStart01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#12605", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkKalig01");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#12607", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkEvia01");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			if (Script.quest.getQuestState("main4_7") > 1)
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#12610", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkJasker01");
			}
			else
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#12612", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkJasker02");
			}
		}
	}
	
	public static void BarkKalig01()
	{
		ScriptShadows.add_player_popup("#12606", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
	
	public static void BarkEvia01()
	{
		ScriptShadows.wait(ScriptShadows.add_player_popup("#12608", 2.0f, VoiceoverManager.Priority.High, null, true), "ch4_kya_startbox", "BarkEvia02");
	}
	
	public static void BarkEvia02()
	{
		ScriptShadows.add_player_popup("#12609", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
	
	public static void BarkJasker01()
	{
		ScriptShadows.add_player_popup("#12611", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
	
	public static void BarkJasker02()
	{
		ScriptShadows.add_player_popup("#12613", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
}
