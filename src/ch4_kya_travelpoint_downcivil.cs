/*
 * The ride has two stages. OnInteract disables saving, controls and actor switching, caches both
 * sets of four scrubs and the first attach point, and walks the player there. OnMoveFinished
 * starts the first elevator with _moving and launches FadeIn. FadeIn moves the attach point to the
 * second elevator, swaps _moving for _movingUp with a fresh timer and teleports the player under a
 * fade. Update drives whichever flag is set: it pins the player's height, spins that stage's
 * scrubs and, past animationLength, restores agent, switching, controls and saving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_kya_travelpoint_downcivil : ObjectScript
{
	bool _moving;
	bool _movingUp;
	float _timer;
	Transform _scrub_1;
	Transform _scrub_2;
	Transform _scrub_3;
	Transform _scrub_4;
	Transform _scrub_1_a;
	Transform _scrub_2_a;
	Transform _scrub_3_a;
	Transform _scrub_4_a;
	Transform _playerAttach;
	public float animationLength = 5.0f;
	/// <summary>
	/// Degrees per second for Transform.Rotate; at 2 and animationLength 5, each scrub turns about
	/// 10 degrees per stage.
	/// </summary>
	public float rotationSpeed = 2.0f;
	
	public void Update()
	{
		if (_moving)
		{
			if (_timer < animationLength)
			{
				_timer += Time.deltaTime;
				Game.player.transform.position = new Vector3(Game.player.transform.position.x, _playerAttach.position.y, Game.player.transform.position.z);
				_scrub_1_a.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_2_a.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_3_a.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_4_a.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
			}
			else
			{
				Script.fx.spawnFX("elevator_end_fx_spawner", "player_attach_place_civil_up_helper", "elevator_end", false);
				_moving = false;
				Game.player.agent.enabled = true;
				Game.canSwitchActors = true;
				ScriptShadows.enable_controls();
				ScriptShadows.enable_save();
			}
		}

		// _timer is shared with the first stage; FadeIn resets it to 0 when switching, so this
		// stage gets its full animationLength.
		if (_movingUp)
		{
			if (_timer < animationLength)
			{
				_timer += Time.deltaTime;
				Game.player.transform.position = new Vector3(Game.player.transform.position.x, _playerAttach.position.y, Game.player.transform.position.z);
				_scrub_1.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_2.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_3.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
				_scrub_4.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
			}
			else
			{
				Script.fx.spawnFX("elevator_end_fx_spawner", "player_attach_place_civil_helper", "elevator_end", false);
				_movingUp = false;
				Game.player.agent.enabled = true;
				Game.canSwitchActors = true;
				ScriptShadows.enable_controls();
				ScriptShadows.enable_save();
			}
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		ScriptShadows.disable_save();
		ScriptShadows.disable_controls();
		Script.actor.movePlayerTo("player_attach_place_civil_up_helper", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		_scrub_1 = Script.getHelper("civil_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("civil_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("civil_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("civil_elevator_scrub_4").transform;
		_scrub_1_a = Script.getHelper("civil_up_elevator_scrub_1").transform;
		_scrub_2_a = Script.getHelper("civil_up_elevator_scrub_2").transform;
		_scrub_3_a = Script.getHelper("civil_up_elevator_scrub_3").transform;
		_scrub_4_a = Script.getHelper("civil_up_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_civil_up_helper").transform;
	}
	
	public void OnMoveFinished() 
	{
		// The agent stays off while Update sets the player's height; one of Update's end branches
		// turns it back on.
		Game.player.agent.enabled = false;		
		Script.playHelperAnimation("civil_up_elevator_helper", "down");
		_moving = true;
		_timer = 0;
		Script.fx.spawnFX("elevator_start_fx_spawner", "player_attach_place_civil_up_helper", "elevator_start", false);
		Script.fx.spawnFX("elevator_loop_fx_spawner", "player_attach_place_civil_up_helper", "elevator_loop", true);
		Game.DoCoroutine(FadeIn());
    }
	
	IEnumerator FadeIn()
	{
		// Timeline after the move: fade_in at 1 s, switch and teleport at 2 s, fade_out at 2.5 s,
		// and the second stage ends about 7 s in.
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.fade_in(0, 1);
		ScriptShadows.disable_controls();
		yield return new WaitForSeconds(1.0f);
		Script.playHelperAnimation("civil_elevator_helper", "down");
		Script.fx.spawnFX("elevator_start_fx_spawner", "player_attach_place_civil_helper", "elevator_start", false);
		Script.fx.spawnFX("elevator_loop_fx_spawner", "player_attach_place_civil_helper", "elevator_loop", true);
		// Re-pointing _playerAttach before the teleport makes the next Update pin the height to
		// the second elevator.
		_playerAttach = Script.getHelper("player_attach_place_civil_helper").transform;
		_moving = false;
		_movingUp = true;
		_timer = 0;
		ScriptShadows.teleport_player("player_attach_place_civil_helper");
		yield return new WaitForSeconds(0.5f);
		ScriptShadows.fade_out(0, 1);
	}
}
