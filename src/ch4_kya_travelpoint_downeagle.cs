/*
 * OnInteract disables saving, controls and actor switching, caches the four eagle scrubs and the
 * attach point, and walks the player to upeagle_elevator_up_helper. OnMoveFinished disables the
 * player's agent, plays the elevator's down animation, moves the camera to the elevator camera
 * helper, and sets _moving with a zeroed timer. Update then pins the player's height to the attach
 * point and turns the scrubs at rotationSpeed degrees per second. Once animationLength passes, it
 * spawns the end fx and restores agent, switching, controls and saving.
 */
using UnityEngine;

public class ch4_kya_travelpoint_downeagle : ObjectScript
{
	bool _moving;

	float _timer;
	Transform _scrub_1;
	Transform _scrub_2;
	Transform _scrub_3;
	Transform _scrub_4;
	Transform _playerAttach;
	public float animationLength = 5.0f;
	public float rotationSpeed = 2.0f;	
	
	public void Update()
	{
		if (_moving)
		{
			// With the defaults of 5 s and 2 degrees per second, each scrub turns about 10
			// degrees; the else branch clears _moving, so it runs once.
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
				Script.fx.spawnFX("elevator_end_fx_spawner", "player_attach_place_upeagle_helper", "elevator_end", false);
				_moving = false;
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
		Script.actor.movePlayerTo("upeagle_elevator_up_helper", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		_scrub_1 = Script.getHelper("eagle_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("eagle_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("eagle_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("eagle_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_upeagle_helper").transform;
	}
	
	public void OnMoveFinished() 
	{
		Game.player.agent.enabled = false;		
		Script.playHelperAnimation("upeagle_elevator_helper", "down");
		_moving = true;
		_timer = 0;
		Script.camera.cameraTransition("upeagle_elevator_camera_helper", 1.0f, 1.0f, 4.0f, 0.01f, false, true ,true, 
											IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.fx.spawnFX("elevator_start_fx_spawner", "player_attach_place_upeagle_helper", "elevator_start", false);
		Script.fx.spawnFX("elevator_loop_fx_spawner", "player_attach_place_upeagle_helper", "elevator_loop", true);			
    }
}
